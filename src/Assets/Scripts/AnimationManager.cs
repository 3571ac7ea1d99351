/*
 * Relays animation events to optional delegates. Each private parameterless method calls one
 * Callback slot and does nothing when that slot is null. Unity animation events that name these
 * methods can therefore trigger game code without this component depending on it.
 */
using CommonWorkFlow;
using UnityEngine;

public class AnimationManager : MonoBehaviour
{

    public Animation _animation;

    /// <summary>
    /// AnimationCallBack fires this slot. The five coin slots below map one-to-one to the numbered
    /// coin methods.
    /// </summary>
    public Callback _callback;
    public Callback _coinCallback1;
    public Callback _coinCallback2;
    public Callback _coinCallback3;
    public Callback _coinCallback4;
    public Callback _coinCallback5;
    void AnimationCallBack()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    void AnimationCoinCallBack1()
    {
        if (_coinCallback1 != null)
        {
            _coinCallback1();
        }
    }
    void AnimationCoinCallBack2()
    {
        if (_coinCallback2 != null)
        {
            _coinCallback2();
        }
    }
    void AnimationCoinCallBack3()
    {
        if (_coinCallback3 != null)
        {
            _coinCallback3();
        }
    }
    void AnimationCoinCallBack4()
    {
        if (_coinCallback4 != null)
        {
            _coinCallback4();
        }
    }
    void AnimationCoinCallBack5()
    {
        if (_coinCallback5 != null)
        {
            _coinCallback5();
        }
    }
}
