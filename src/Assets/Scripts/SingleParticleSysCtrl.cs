/*
 * Collects every ParticleSystem on this object and its children at Awake, so PlayAllEffect can
 * start them together. MainParticleSystem is the first one found and throws if none exist.
 */
using UnityEngine;
/// <summary>
/// 此脚本为控制单个特效效果的
/// </summary>
public class SingleParticleSysCtrl : MonoBehaviour
{

    private ParticleSystem[] particleSystems;
    public ParticleSystem MainParticleSystem
    {
        get { return particleSystems[0]; }
    }

    private void Awake()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAllEffect()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Play();
        }
    }


}
