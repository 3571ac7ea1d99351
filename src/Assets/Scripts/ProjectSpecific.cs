/*
 * Runs the special falling ball that carries a random reward. movingBall drops it from y 10 with
 * physics on and picks its reward through RandomEvent. Update then calls RandomOutSomeTime once
 * per drop when the ball passes below the clip line. A DropContent tap opens the luck UI with that
 * reward, and StopMovingBall parks the ball off screen with its motion cleared.
 */
using CommonWorkFlow;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ProjectSpecific : MonoBehaviour
{
    private Rigidbody2D _rig;
    /// <summary>
    /// Reset by movingBall, so the clip-line call in Update happens once per drop.
    /// </summary>
    private bool isCountdown;
    private RandomContentText _randomContent;
    private List<string> tempRandStrID = new List<string>();
    private void Awake()
    {
        _rig = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (transform.position.y <= GameController._instance._mapRoot.GetMotionClipPos().y && !isCountdown)
        {
            GameController._instance._mapRoot.RandomOutSomeTime();
            isCountdown = true;
        }
    }

    public void movingBall()
    {
        transform.position = Vector3.up * 10.0f;
        _rig.isKinematic = false;
        isCountdown = false;
        _randomContent =  RandomEvent();
    }

    public void StopMovingBall()
    {
        transform.position = new Vector3(-30, 30, 0);
        _rig.isKinematic = true;
        _rig.angularVelocity = 0;
        _rig.velocity = Vector3.zero;
    }

    private void OnMouseUp()
    {
        if (Input.touchCount > 0 && EventSystem.current.currentSelectedGameObject != null &&
            EventSystem.current.currentSelectedGameObject.name.Equals("DropContent"))
        {
            GameController._instance.OpenUILuck(_randomContent);
        }
    }

    /// <summary>
    /// Weighted pick: each key's weight is truncated to int and summed, a value in [0, total) is
    /// drawn, and the first key whose running sum exceeds it wins. For example, weights 50 and 30
    /// in enumeration order give a total of 80; a draw of 60 passes 50, falls under 80, and picks
    /// the second key.
    /// </summary>
    private RandomContentText RandomEvent()
    {
        RandomContentText randomContentText;
        int allWeight = 0;
        int currentWeight = 0;
        int rand = 0;
        int eventNumber = 0;
        tempRandStrID.Clear();

        // 是否有8倍金钱buff
        if (GameDataUtils._AllBuffsList[0].duration > 0)
        {
            // While buff slot 0 is active, 4Multi and 8Multi are left out of both the total and
            // the candidate list.
            foreach (KeyValuePair<string, float> rcKV in GameDataUtils._randomContent.AllWeight)
            {
                if (!rcKV.Key.Equals("4Multi") && !rcKV.Key.Equals("8Multi"))
                {
                    allWeight += (int)rcKV.Value;
                    tempRandStrID.Add(rcKV.Key);
                }
            }
        }
        else
        {
            foreach (KeyValuePair<string, float> rcKV in GameDataUtils._randomContent.AllWeight)
            {
                allWeight += (int)rcKV.Value;
                tempRandStrID.Add(rcKV.Key);
            }
        }
        // With a total of 0 the draw is 0, and no running sum can exceed it, so the default value
        // is returned.
        rand = Random.Range(0, allWeight);

        for (int i = 0; i < tempRandStrID.Count; i++)
        {
            currentWeight += (int)GameDataUtils._randomContent.AllWeight[tempRandStrID[i]];
            if (rand < currentWeight)
            {
                // A key outside the three handled names matches no case and the loop keeps going;
                // because the running sum still exceeds the draw, the next handled key in order is
                // returned.
                switch (tempRandStrID[i])
                {
                    case "4Multi":
                        eventNumber = 2;
                        randomContentText = GetRandomtex("4Multi");
                        SDKSupervisorDemo.GADesignEvent("RandomEvent" + eventNumber + "_Appear");
                        return randomContentText;
                    case "8Multi":
                        eventNumber = 4;
                        randomContentText = GetRandomtex("8Multi");
                        SDKSupervisorDemo.GADesignEvent("RandomEvent" + eventNumber + "_Appear");
                        return randomContentText;
                    case "FreeMoney":
                        eventNumber = 3;
                        randomContentText = GetRandomtex("FreeMoney");
                        SDKSupervisorDemo.GADesignEvent("RandomEvent" + eventNumber + "_Appear");
                        return randomContentText;
                }
            }
        }

        return default(RandomContentText);
    }

    /// <summary>
    /// Returns the first entry whose StrID equals str, or the default value if none does.
    /// </summary>
    private RandomContentText GetRandomtex(string str)
    {
        for (int i = 0; i < GameDataUtils._randomContentText.Count; i++)
        {
            if (str.Equals(GameDataUtils._randomContentText[i].StrID))
            {
                return GameDataUtils._randomContentText[i];
            }
        }
        return default(RandomContentText);
    }
}
