/*
 * Configures a pair of saw plates, found as the children SawPlateL and SawPlateR, and mirrors a
 * ball-creation interval to and from GameDataUtils. Awake must run before any public method,
 * because they all use the cached plates. SetupSawPlate pushes radius, speed, offset, tooth count
 * and tooth size into one plate. The public entry points reapply the full setup, only the speed or
 * only the tooth size, or change the tooth colour.
 */
using UnityEngine;
using DG;
using DG.Tweening;

[SerializeField]
public class DPlateing : MonoBehaviour {
    private SawPlate sawPlate0 = null;
    private SawPlate sawPlate1 = null;
    [Tooltip("粉碎机半径")]
    public float Radio = 0.9f;
    [Tooltip("滚动速度")]
    public float Speed = 0.1f;
    [Tooltip("锯齿大小")]
    public float teethSize = 0.2f;
    [Tooltip("锯齿数目")]
    public int teethNum = 6;
    [Tooltip("粉碎点")]
    public float _DPlateingDivisionPoint = 0;
    /// <summary>
    /// 产出速度
    /// </summary>
    [Tooltip("产出速度")]
    public float LoopCreateBallTime = 0;
    void Awake () {       
        sawPlate0 =transform.Find("SawPlateL").GetComponent<SawPlate>();
        sawPlate1 =transform.Find("SawPlateR").GetComponent<SawPlate>();
        // The shared interval is loaded here on wake. OnEditorBtnClick writes the field back, so
        // edits to LoopCreateBallTime reach GameDataUtils only through that call.
        LoopCreateBallTime = GameDataUtils.LoopCreateBallTime;
    }
   
    public void OnEditorBtnClick()
    {
        SetupSawPlate(sawPlate0);
        SetupSawPlate(sawPlate1);
        GameDataUtils.LoopCreateBallTime = LoopCreateBallTime;
    }
    public void OnSetingDPlateing()
    {
        SetupSawPlate(sawPlate0);
        SetupSawPlate(sawPlate1);

        // Tooth alpha and colour change only when the map root does not forbid buff-info updates.
        if (!GameController._instance._mapRoot.ForbiddenUpdateBuffInfo())
        {
            SetTeethAlpha(1);
            SetTeethYellow();
        }
       
    }
    private  void SetupSawPlate(SawPlate saw)
    {
        // Each setup assigns 1.64 to Radio before passing it on, so the plate radius is 1.64
        // whatever Radio held before.
        Radio = 1.64f;
        saw.radio = Radio;
        saw.OnSawPlateRadiusChange();
        SpeedChange(saw);
        Vector3 tempVec = Vector3.right * 1.1f;
        // The plates sit 1.1 units either side of centre: a plate flagged isRight goes to local x
        // = -1.1 and the other to x = 1.1.
        saw.transform.localPosition = saw.isRight ? -tempVec : tempVec;
        saw.SetTriangNumb(teethNum);
        saw.SetTrianglocalScale(teethSize);

    }
   
    private void SpeedChange(SawPlate saw)
    {
        saw.AddJourney = Speed;     
        saw.OnSpeedChange();
    }
    public void CallSpeedChangeOnly()
    {
        SpeedChange(sawPlate0);
        SpeedChange(sawPlate1);
    }
    private void SetTriangSize(SawPlate saw)
    {
        saw.SetTrianglocalScale(teethSize);
    }
    public void CallSetTriangSizeOnly()
    {
        SetTriangSize(sawPlate0);
        SetTriangSize(sawPlate1);
    }
    public void SetTeethYellow()
    {
    }
    public void SetTeethAlpha(float _alp)
    {
        sawPlate0.SetTrianglocalColorAlpha(_alp);
        sawPlate1.SetTrianglocalColorAlpha(_alp);
    }
    public void SetTeethNormal()
    {
        sawPlate0.SetTrianglocalColorNormal();
        sawPlate1.SetTrianglocalColorNormal();
    }
   

}
