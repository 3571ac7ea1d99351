/*
 * Spins its object about its local z axis by Speed degrees per second, scaled by frame time.
 */
using UnityEngine;

/// <summary>
/// 自动旋转(回收传送带的齿轮)
/// </summary>
public class AutoRotate : MonoBehaviour
{
    /// <summary>
    /// 每秒旋转的角度
    /// </summary>
    public float Speed = 60f;

    void Update()
    {
        if (Speed == 0) return;
        transform.localRotation = transform.localRotation * Quaternion.Euler(0, 0, Speed * Time.deltaTime);
    }
}
