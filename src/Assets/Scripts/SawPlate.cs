/*
 * Moves a ring of saw triangles around a circle of radius radio. SetTriangNumb destroys the old
 * triangles, creates new ones, spaces them evenly along the circumference, and enables motion 0.1
 * s later. Each physics step then advances every triangle's distance along the path by AddJourney,
 * wraps it at one full turn, and converts it to a local position and rotation. _currentTriJourney
 * must hold one entry per triangle, in the same order as allTrianglesObj.
 */
using UnityEngine;
using CommonWorkFlow;
using System.Collections.Generic;

/// <summary>
/// 锯齿板
/// </summary>
public class SawPlate : MonoBehaviour
{
    public Transform TrackObj;
    const float MPI = Mathf.PI;

    private float _totalJourney;
    private float straightLine = 8.0f;
    private float straightHalfLine = 4.0f;

    /// <summary>
    /// the SawPlate Radio
    /// </summary>
    public float radio = 1.0f;
    public float AddJourney = 0.01f;
    public float tempAddJourney = 0.1f;
    public bool isRight = true;
    public float StraightLine => straightLine;
    public float StraightHalfLine => straightHalfLine;

    public Transform TriangleObj;
    public Transform TriangleListPerent;
    public Transform _mBlackPlace;
    List<Transform> allTrianglesObj;
    [SerializeField]
    List<float> _currentTriJourney;
    private float AverageJourney;
    private float tempJourney;
    private bool isInit;
    private bool isStop;
    int _JourneyIndex;

    Color _myellow;
    void Awake()
    {
        _currentTriJourney = new List<float>();
        allTrianglesObj = new List<Transform>();
        _mBlackPlace = transform.Find("BlackPlace");
        TrackObj = transform.Find("Chainsaw");
        _myellow = HexColor.HexToColor("FFDD00FF");

        // The circumference, 2πr; radius 1 gives about 6.283.
        _totalJourney = 2 * MPI * radio;
    }

    // Use this for initialization
    void Start()
    {
        SetTriangNumb(6);
    }

    public void OnSpeedChange()
    {

    }

    /// <summary>
    /// Only updates the circumference; the existing spacing of the triangles is not recomputed.
    /// </summary>
    public void OnSawPlateRadiusChange()
    {
        _totalJourney = 2 * MPI * radio;
    }

    public void SetTriangNumb(int numb)
    {
        // Stops FixedUpdate while both lists are rebuilt; isInit turns back on 0.1 s later through
        // the scheduler.
        isInit = false;
        for (int i = 0; i < allTrianglesObj.Count; i++)
        {
            Destroy(allTrianglesObj[i].gameObject);
        }

        allTrianglesObj.Clear();
        _currentTriJourney.Clear();
        initTriangleObj(numb);
        CaculatingVecAverageFormJourney();
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            isInit = true;
        }, 0.1f);
    }

    private void initTriangleObj(int Num)
    {
        for (int i = 0; i < Num; i++)
        {
            Transform selectObj = Instantiate(TriangleObj);
            selectObj.parent = TriangleListPerent;
            // New triangles start at scale 0.2, the same as SetTrianglocalScale's default.
            selectObj.localScale = Vector3.one * 0.2f;
            allTrianglesObj.Add(selectObj);
        }
    }

    public void SetTrianglocalScale(float Size = 0.2f)
    {
        for (int i = 0; i < allTrianglesObj.Count; i++)
        {
            Transform selectTran = allTrianglesObj[i];
            selectTran.localScale = Vector3.one * Size;
        }
    }

    /// <summary>
    /// Each triangle needs a GlowSprite child with a SpriteRenderer; the lookup runs on every call,
    /// here and in the two colour methods below.
    /// </summary>
    public void SetTrianglocalColorYellow()
    {
        for (int i = 0; i < allTrianglesObj.Count; i++)
        {
            Transform selectTran = allTrianglesObj[i];
            selectTran.transform.Find("GlowSprite").GetComponent<SpriteRenderer>().color = _myellow;
        }
    }

    public void SetTrianglocalColorNormal()
    {
        for (int i = 0; i < allTrianglesObj.Count; i++)
        {
            Transform selectTran = allTrianglesObj[i];
            selectTran.transform.Find("GlowSprite").GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    public void SetTrianglocalColorAlpha(float _alpha)
    {
        for (int i = 0; i < allTrianglesObj.Count; i++)
        {
            Transform selectTran = allTrianglesObj[i];
            selectTran.transform.Find("GlowSprite").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, _alpha);
        }
    }

    void FixedUpdate()
    {
        if (!isInit) return;

        _JourneyIndex = 0;
        for (; _JourneyIndex < allTrianglesObj.Count; _JourneyIndex++)
        {
            // A triangle at or past one full turn is set back to 0 for this step instead of
            // advancing, so no leftover distance carries over.
            if (_currentTriJourney[_JourneyIndex] >= _totalJourney)
            {
                _currentTriJourney[_JourneyIndex] = 0;
            }
            else
            {
                _currentTriJourney[_JourneyIndex] += AddJourney;
            }

            CaculatingVecFormJourney(allTrianglesObj[_JourneyIndex], _currentTriJourney[_JourneyIndex]);
        }
    }

    /// <summary>
    /// Returns 1 for every distance, so CaculatingVecFormJourney takes its circular branch.
    /// </summary>
    private int JourneyAre(float journey)
    {
        return 1;
    }

    //根据所在阶段 设置当前位置
    private void CaculatingVecFormJourney(Transform triTran, float journey)
    {
        Vector3 sub = Vector3.zero;
        switch (JourneyAre(journey))
        {
            case 0:
                sub = Vector3.right * (journey - StraightHalfLine);
                triTran.localPosition = Vector3.up * radio + sub;
                triTran.localRotation = Quaternion.identity;
                break;
            case 1:
                triTran.localPosition = Vector3.up * radio;
                triTran.localRotation = Quaternion.identity;
                // Converts arc length to degrees, s * 180 / (π r), and negates it for clockwise
                // motion. For example, r = 1 and s = π/2 give -90°, which rotates (0, r) to (r, 0)
                // and turns the triangle to match.
                float Angle = journey * (180 / (MPI * radio));
                Angle = -Angle;
                Quaternion quat = Quaternion.AngleAxis(Angle, Vector3.forward);
                triTran.localPosition = (quat) * Vector3.up * radio;
                triTran.localRotation = quat;
                break;
            case 2:
                sub = Vector3.right * (StraightHalfLine + MPI * radio - journey);
                triTran.localPosition = -Vector3.up * radio + sub;
                triTran.localRotation = new Quaternion(0, 0, -180, 1);
                break;
        }
    }
    private void CaculatingVecAverageFormJourney()
    {
        // Spacing is circumference divided by count, and with isRight false the ring starts half a
        // spacing in. For example, radius 1 and 6 triangles sit about 1.047 apart, starting at 0
        // or about 0.524.
        AverageJourney = _totalJourney / allTrianglesObj.Count;
        tempJourney = isRight ? 0 : AverageJourney * 0.5f;
        for (int i = 0; i < allTrianglesObj.Count; i++)
        {
            CaculatingVecFormJourney(allTrianglesObj[i], tempJourney);
            _currentTriJourney.Add(tempJourney);
            tempJourney += AverageJourney;
        }
    }

    /// <summary>
    /// Resets the stored distances to even spacing in place without moving any transform; the next
    /// FixedUpdate repositions them.
    /// </summary>
    private void ReCaculatingVecAverageFormJourney()
    {
        AverageJourney = _totalJourney / allTrianglesObj.Count;
        tempJourney = isRight ? 0 : AverageJourney * 0.5f;
        for (int i = 0; i < allTrianglesObj.Count; i++)
        {
            _currentTriJourney[i] = tempJourney;
            tempJourney += AverageJourney;
        }
    }
}
