using System;
using UnityEngine;

/// <summary>
/// The start: creates what the scene held and hands over to the stand-in's player loop,
/// which reads the host's commands from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CommonWorkFlow.ShakeCamera>();

        GameObject gameController = new GameObject("GameController");
        gameController.AddComponent<GameController>();

        Host.Run(Console.In);
    }
}
