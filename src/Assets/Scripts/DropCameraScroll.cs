/*
 * Ties the main camera's height to a vertical scroll view. Awake subscribes to scroll changes,
 * starts the content at 98% of a fixed 13876-unit scroll length and places the camera. Every
 * scroll event then maps content y to camera y on a quadratic curve between 64.5 and 1.75. LerpPos
 * tweens the content to a target y over half a second, and the camera follows through those same
 * scroll events.
 */
using CommonWorkFlow;
using DG.Tweening;
using SimpleJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropCameraScroll : UIBehaviour
{
    private ScrollRect scrollRect;

    public Transform Content;

    //最大值
    private float MaxTop = 64.5f;
    //最小值
    private float NormalTop = 1.75f;

    /// <summary>
    /// Only y is ever rewritten, so the camera's x and z stay at 0 and -10.
    /// </summary>
    private Vector3 _cameraPos = new Vector3(0f, 1.75f, -10);
    //右侧第一个位置
    private int _endPos = 12290;

    private float tempMax = 0;
    private float tempMin = 0;

    float _scrollLength = 0;
    //top改变量
    float _cameraTravel = 0;

    private bool openLerpPos = false;
    private Vector2 EndVec;
    protected override void Awake()
    {
        //滚动插件
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener(OnScrolled);
        Content = scrollRect.content;
        tempMax = Screen.height;

        tempMin = 13876;
        _scrollLength = tempMin;
        _cameraTravel = MaxTop - NormalTop;
        scrollRect.content.anchoredPosition = new Vector2(scrollRect.content.anchoredPosition.x, 0.98f * _scrollLength);

        float _curPercent = scrollRect.content.anchoredPosition.y / _scrollLength;

        // Camera y = travel·(1 − p²) + 1.75, where travel is 62.75 and p = content y / 13876. At
        // the start p = 0.98, so y ≈ 62.75·0.0396 + 1.75 ≈ 4.23. At p = 0 the camera sits at 64.5,
        // and at p = 1 it sits at 1.75.
        _cameraPos.y = (_cameraTravel - _cameraTravel * _curPercent * _curPercent) + NormalTop;
        Camera.main.transform.position = _cameraPos;
    }

    public ScrollRect _scrollRect
    {
        get
        {
            return scrollRect;
        }
    }
    //主动滑动中
    private void OnScrolled(Vector2 pos)
    {
        float _curPercent = scrollRect.content.anchoredPosition.y / _scrollLength;
        _cameraPos.y = (_cameraTravel - _cameraTravel * _curPercent * _curPercent) + NormalTop;
        Camera.main.transform.position = _cameraPos;

    }

    /// <summary>
    /// 滑动到指定位置
    /// </summary>
    /// <param name="posY"></param>
    public void LerpPos(int posY)
    {
        _endPos = posY;
        openLerpPos = true;
        EndVec = new Vector2(scrollRect.content.anchoredPosition.x, _endPos);
        DOTween.To(() => scrollRect.content.anchoredPosition, x => scrollRect.content.anchoredPosition = x, EndVec, 0.5f);
    }
}
