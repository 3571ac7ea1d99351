using CommonWorkFlow;
using UnityEngine;

public class AnimationManager : MonoBehaviour
{

    public Animation _animation;

    public Callback _callback;
    public Callback _callCoinback1;
    public Callback _callCoinback2;
    public Callback _callCoinback3;
    public Callback _callCoinback4;
    public Callback _callCoinback5;
    void AnimationCallBack()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    void AnimationCoinCallBack1()
    {
        if (_callCoinback1 != null)
        {
            _callCoinback1();
        }
    }
    void AnimationCoinCallBack2()
    {
        if (_callCoinback2 != null)
        {
            _callCoinback2();
        }
    }
    void AnimationCoinCallBack3()
    {
        if (_callCoinback3 != null)
        {
            _callCoinback3();
        }
    }
    void AnimationCoinCallBack4()
    {
        if (_callCoinback4 != null)
        {
            _callCoinback4();
        }
    }
    void AnimationCoinCallBack5()
    {
        if (_callCoinback5 != null)
        {
            _callCoinback5();
        }
    }
}
