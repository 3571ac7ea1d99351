/*
 * A pooled particle effect. initRig moves it to a position, plays it and schedules its return to
 * the PoolManager pool under _type after 2.5 seconds. ReinitRig parks it at (500, 500, 500).
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

public class DivisionEffect : MonoBehaviour
{
    public int _type;

    private ParticleSystem _particle;
    private void Awake()
    {
        this._particle = base.GetComponent<ParticleSystem>();
    }

    public void ReinitRig()
    {
        base.transform.position = Vector3.one * 500f;
    }

    public void initRig(Vector3 pos)
    {
        base.transform.position = pos;
        this._particle.Play();
        GameController._instance.mLogicScheduler.Schedule(delegate
        {
            PoolManager._ins.EnqueueEffectInPool(this._type, this);
        }, 2.5f, string.Empty);
    }
}
