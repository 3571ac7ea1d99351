/*
 * Drives the visuals of a collector: two rotating gears and three scrolling belt materials. Awake
 * caches them by fixed child paths, so those children must exist or Awake throws. OnDirChange
 * derives every speed from one direction value, and OnGlowAlphaChange sets the same glow alpha on
 * all three belt materials.
 */
using UnityEngine;

public class BallsCollector : MonoBehaviour
{
    private float _collectSpeed = 60f;
    private float _glowAlpha;
    private AutoRotate _gear0;
    private AutoRotate _gear1;
    private Material topMat;
    private Material centerMat;
    private Material downMat;
    private void Awake()
    {
        this._gear0 = base.transform.Find("GarbageCollect/gear").GetComponent<AutoRotate>();
        this._gear1 = base.transform.Find("GarbageCollect/gear (1)").GetComponent<AutoRotate>();
        // Renderer.material returns a per-renderer material instance, so the shader values set
        // later affect only this collector's belts.
        this.topMat = base.transform.Find("GarbageCollect/DownLvdai/ToplvSprite").GetComponent<Renderer>().material;
        this.centerMat = base.transform.Find("GarbageCollect/DownLvdai/CenterlvSprite").GetComponent<Renderer>().material;
        this.downMat = base.transform.Find("GarbageCollect/DownLvdai/DownlvSprite").GetComponent<Renderer>().material;
    }

    public void OnDirChange(int dir)
    {
        // Gears turn against the belt sign. With dir 1 and speed 60, both gears get -60, the top
        // and centre belts get 60 and the bottom belt gets -60, so the bottom strip scrolls the
        // other way.
        this._gear0.Speed = -dir * this._collectSpeed;
        this._gear1.Speed = -dir * this._collectSpeed;
        float beltSpeed = dir * this._collectSpeed;
        this.topMat.SetFloat("_Speed", beltSpeed);
        this.centerMat.SetFloat("_Speed", beltSpeed);
        this.downMat.SetFloat("_Speed", -beltSpeed);
    }

    public void OnGlowAlphaChange(float aplha)
    {
        this.topMat.SetFloat("_GlowAlpha", aplha);
        this.centerMat.SetFloat("_GlowAlpha", aplha);
        this.downMat.SetFloat("_GlowAlpha", aplha);
    }
}
