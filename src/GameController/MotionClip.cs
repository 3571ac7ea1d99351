/*
 * Drives a crusher's two side plates through a repeating close-and-open cycle. On each physics
 * step it also pins falling cars from the big-car list onto the press bed. Awake finds the parts
 * by child name, Start sizes the plates and starts the loop, and Update moves the plates according
 * to the phase. The colour setters tint both plates' glow sprites together.
 */
using System.Collections.Generic;
using CommonWorkFlow;
using UnityEngine;

/// <summary>
/// 压机: 车落在压台上, 两侧夹板(第14层)合拢时把车压碎
/// </summary>
public class MotionClip : MonoBehaviour
{
    [Tooltip("压机速度(每秒往返次数 x2)")]
    public float Speed = 1.0f;
    [Tooltip("气缸大小")]
    public float Size = 1.0f;
    [Tooltip("压碎点, 车低于此点且碰到夹板时被压碎")]
    public Transform ClipPoint;
    [Tooltip("左夹板")]
    public Transform _mClipL;
    [Tooltip("右夹板")]
    public Transform _mClipR;
    [Tooltip("夹板张开时内边缘离中心的距离")]
    public float _openDistance = 3.5f;
    [Tooltip("夹板合拢时内边缘越过中心的距离")]
    public float _closeOverlap = 0.3f;
    [Tooltip("夹板的半宽")]
    public float _clipHalfWidth = 0.8f;
    [Tooltip("压台以下到此高度之间的车被压台托住")]
    public float _bedBottom = 2.8f;

    private float _phase;
    private bool _isLooping;
    private Color _myellow;
    private SpriteRenderer[] _glowSprites;

    void Awake()
    {
        if (ClipPoint == null) ClipPoint = transform.Find("ClipPoint");
        if (_mClipL == null) _mClipL = transform.Find("ClipL");
        if (_mClipR == null) _mClipR = transform.Find("ClipR");
        _glowSprites = new SpriteRenderer[2];
        // Both plates need a child named GlowSprite with a SpriteRenderer; the colour setters
        // write to these two.
        _glowSprites[0] = _mClipL.Find("GlowSprite").GetComponent<SpriteRenderer>();
        _glowSprites[1] = _mClipR.Find("GlowSprite").GetComponent<SpriteRenderer>();
        _myellow = HexColor.HexToColor("FFDD00FF");
        // The plates start fully open before the loop begins.
        SetClipOffset(0);
    }

    void Start()
    {
        SetingMotionClip();
        LoopMotionClip();
    }

    /// <summary>
    /// 开始(或重新开始)压机的往返
    /// </summary>
    public void LoopMotionClip()
    {
        _phase = 0;
        _isLooping = true;
    }

    /// <summary>
    /// 按气缸大小设置夹板
    /// </summary>
    public void SetingMotionClip()
    {
        // A Size of zero or less falls back to 1; only the y scale changes.
        float t_size = Size > 0 ? Size : 1.0f;
        _mClipL.localScale = new Vector3(1, t_size, 1);
        _mClipR.localScale = new Vector3(1, t_size, 1);
    }

    void Update()
    {
        if (!_isLooping || Speed <= 0)
        {
            // 停止时夹板张开, 车留在压台上
            _phase = 0;
            SetClipOffset(0);
            return;
        }
        // One full close-and-open cycle, phase 0 to 1, takes 2 / Speed seconds, so 2 s at Speed 1.
        _phase += Time.deltaTime * Speed * 0.5f;
        // Keeping only the fraction holds the phase in [0, 1), even when a long frame passes more
        // than one cycle.
        if (_phase >= 1) _phase -= Mathf.Floor(_phase);
        // A triangle wave: phase 0.25 gives 0.5, phase 0.5 gives 1 (closed), and phase 0.75 gives
        // 0.5 again.
        float t_close = _phase <= 0.5f ? _phase * 2 : 2 - _phase * 2;
        SetClipOffset(t_close);
    }

    void FixedUpdate()
    {
        HoldBallsOnBed();
    }

    /// <summary>
    /// 压台托住落下的整车(漏斗把车送到中间), 直到夹板把它压碎
    /// </summary>
    private void HoldBallsOnBed()
    {
        List<ProductsBall> t_balls = PoolManager._ins.CurrentBallsInWorld0;
        float t_bedY = transform.position.y;
        for (int i = 0; i < t_balls.Count; i++)
        {
            ProductsBall t_ball = t_balls[i];
            // Only cars flagged IsRecycled that have a body are held.
            if (t_ball == null || !t_ball.IsRecycled || t_ball.Rig == null) continue;
            Vector3 t_pos = t_ball.transform.position;
            // _bedBottom is a world height compared with world positions. A car between it and the
            // bed's own height is put back on the bed centre and stopped.
            if (t_pos.y < t_bedY && t_pos.y > _bedBottom)
            {
                t_pos.x = transform.position.x;
                t_pos.y = t_bedY;
                t_ball.transform.position = t_pos;
                t_ball.Rig.velocity = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// 夹板合拢程度 0 张开, 1 合拢
    /// </summary>
    private void SetClipOffset(float close)
    {
        // With the defaults, close 0 puts the inner edges 3.5 from the centre and the plates at
        // ±4.3. Close 1 gives an edge of -0.3, so the edges overlap, with the plates at ±0.5.
        float t_edge = _openDistance - close * (_openDistance + _closeOverlap);
        _mClipL.localPosition = new Vector3(-(t_edge + _clipHalfWidth), _mClipL.localPosition.y, 0);
        _mClipR.localPosition = new Vector3(t_edge + _clipHalfWidth, _mClipR.localPosition.y, 0);
    }

    public void SetColorYellow()
    {
        SetGlowColor(_myellow);
    }

    public void SetColorNormal()
    {
        SetGlowColor(Color.white);
    }

    public void SetColorAlpha(float _alpha)
    {
        SetGlowColor(new Color(1, 1, 1, _alpha));
    }

    private void SetGlowColor(Color color)
    {
        for (int i = 0; i < _glowSprites.Length; i++)
        {
            _glowSprites[i].color = color;
        }
    }
}
