using UnityEngine;

public class BallsCollector : MonoBehaviour
{
    private float _collectSpeed = 60f;
    private float _glowAlpha;
    private AutoRotate ar_0;
    private AutoRotate ar_1;
    private Material topMat;
    private Material centerMat;
    private Material downMat;
    private void Awake()
    {
        this.ar_0 = base.transform.Find("GarbageCollect/gear").GetComponent<AutoRotate>();
        this.ar_1 = base.transform.Find("GarbageCollect/gear (1)").GetComponent<AutoRotate>();
        this.topMat = base.transform.Find("GarbageCollect/DownLvdai/ToplvSprite").GetComponent<Renderer>().material;
        this.centerMat = base.transform.Find("GarbageCollect/DownLvdai/CenterlvSprite").GetComponent<Renderer>().material;
        this.downMat = base.transform.Find("GarbageCollect/DownLvdai/DownlvSprite").GetComponent<Renderer>().material;
    }

    public void OnDirChange(int dir)
    {
        this.ar_0.Speed = ((float)(-(float)dir)) * this._collectSpeed;
        this.ar_1.Speed = ((float)(-(float)dir)) * this._collectSpeed;
        float num = ((float)dir) * this._collectSpeed;
        this.topMat.SetFloat("_Speed", num);
        this.centerMat.SetFloat("_Speed", num);
        this.downMat.SetFloat("_Speed", -num);
    }

    public void OnGlowAlphaChange(float aplha)
    {
        this.topMat.SetFloat("_GlowAlpha", aplha);
        this.centerMat.SetFloat("_GlowAlpha", aplha);
        this.downMat.SetFloat("_GlowAlpha", aplha);
    }
}
