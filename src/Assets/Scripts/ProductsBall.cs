/*
 * Drives one pooled balloon through its life. A Big ball splits into three Normal pieces when it
 * drops below the clip line onto a layer-14 collider, when it falls below y 2.8, or when it is
 * tapped. A Normal piece splits into three Smaller pieces once a saw triangle flags it and it
 * reaches the division point, or whenever it falls below y -1.1. Smaller pieces are then carried
 * sideways and, once past the edges, collected for money. initRig places a ball and arms it 0.1 s
 * later through _isRecycled, which gates all per-frame logic, while ReinitRig disarms it and parks
 * it off screen.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;

public class ProductsBall : MonoBehaviour
{
    /// <summary>
    /// Set per prefab; it selects which split, sprite and movement rules apply, and Awake only
    /// looks up Effects for Normal and Smaller balls.
    /// </summary>
    public ProductsBallType _productsBallType;

    /// <summary>
    /// True while the ball is live in play; FixedUpdate and Update do nothing while it is false.
    /// </summary>
    [SerializeField]
    private bool _isRecycled;

    /// <summary>
    /// Set by a saw triangle collision; a Normal ball splits at the plate's division point only
    /// once this is true, and initRig clears it for each new use.
    /// </summary>
    public bool isHasTrigger;

    /// <summary>
    /// Radius of the overlap circle a Big ball uses to detect layer 14.
    /// </summary>
    public float radio = 0.28f;

    /// <summary>
    /// Get Set _isRecycled
    /// </summary>
    public bool IsRecycled
    {
        get { return _isRecycled; }
        set
        {
            _isRecycled = value;
        }
    }

    private Rigidbody2D _rig;
    public Rigidbody2D Rig
    {
        get { return _rig; }
        set { _rig = value; }
    }

    Collider2D _collider2D;
    SpriteRenderer _msprite;
    Vector3 _divisionPos;

    MapRoot _mapRoot;
    Transform clipTrans;
    Vector3 ClipPos = Vector3.up * 4.17f;

    private CurrentBallData _mCurrentBallData;
    public CurrentBallData MCurrentBallData
    {
        get { return _mCurrentBallData; }
        set { _mCurrentBallData = value; }
    }

    Transform Effects;//光效代表
    /// <summary>
    /// Marks a bonus ball; a Normal split passes it to all three Smaller pieces, and
    /// OnSmallBallCollect clears it after paying the bonus.
    /// </summary>
    [SerializeField]
    private bool isRareMetals;
    [HideInInspector]
    public int _mIndexID;

    /// <summary>
    /// Limits the edge push in Update to one per 5 s.
    /// </summary>
    private bool _forceAdded;

    /// <summary>
    /// Expects children named Collider and Sprite; Effects stays null for Big balls, so code
    /// touching it must skip that type.
    /// </summary>
    void Awake()
    {
        Rig = GetComponent<Rigidbody2D>();
        _collider2D = transform.Find("Collider").GetComponent<Collider2D>();
        _msprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();

        if (_productsBallType == ProductsBallType.Normal || _productsBallType == ProductsBallType.Smaller) Effects = transform.Find("Buff04");
    }

    void FixedUpdate()
    {
        // _mapRoot is only set in initRig, so this block relies on initRig having run before
        // _isRecycled became true.
        if (_isRecycled)
        {
            // A global flag, so RandomInFirst runs once for the first live ball outside guidance,
            // not once per ball.
            if (GameDataUtils.isMonryCome == false && GameDataUtils.IsinGuidance == false)
            {
                GameDataUtils.isMonryCome = true;
                _mapRoot.RandomInFirst();
            }

            // Balls above y 10 are still entering from the top and skip the split and collect
            // checks.
            if (transform.position.y >= 10) return;

            if (transform.position.y <= -5) { OnBallFallOut(); return; } // 接起的球掉落下 重置坐标状态

            if (_productsBallType == ProductsBallType.Big)
            {
                // this is Big ball 砸到锯齿板上开始切分
                if (transform.position.y <= _mapRoot.GetMotionClipPos().y)
                {
                    // 1 << 14 limits the overlap to physics layer 14; the ball's own collider may
                    // also be returned, which IslegalCollider ignores.
                    Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radio, 1 << 14);

                    if (IslegalCollider(colliders))
                    {
                        // ReinitRig moves the ball to y 1000, so the y <= 2.8 check below cannot
                        // split it a second time in the same step.
                        OnDivision();
                        ReinitRig();
                        GameDataUtils._achievementBuriedPoint._CurshedNum++;
                    }

                    // Fallback split: a Big ball below y 2.8 splits even with no layer-14 contact.
                    if (transform.position.y <= 2.8f)
                    {
                        OnDivision();
                        ReinitRig();
                        GameDataUtils._achievementBuriedPoint._CurshedNum++;
                    }
                }
            }

            // The same pattern as above: the first split parks the ball at y 1000, so the y -1.1
            // fallback cannot fire again in this step.
            if (_productsBallType == ProductsBallType.Normal)
            {
                // this is normal ball 遇到触发器后切分
                if (transform.position.y <= GameController._instance._mapRoot.DPlateing._DPlateingDivisionPoint && isHasTrigger)
                {
                    this.OnDivision();
                    ReinitRig();
                }

                if (transform.position.y <= -1.1f)
                {
                    this.OnDivision();
                    ReinitRig();
                }
            }

            // 游戏过程中气球是否往中间移动的制定
            if (MoveOrRecycleBalls()) OnSmallBallCollect();
        }
    }

    void Update()
    {
        if (_isRecycled)
        {
            
            // Non-Smaller balls beyond x ±3 are stepped 1 unit back toward the centre each frame;
            // Smaller pieces may leave, so MoveOrRecycleBalls can collect them past ±2.9.
            if (_productsBallType != ProductsBallType.Smaller) // 小气球切割完不受边界约束
            {
                // 越拉越里
                if(transform.position.x <= -3.0f) 
                    transform.position += Vector3.right;
                else if(transform.position.x >= 3.0f)
                    transform.position += -Vector3.right;
            }

            if (_productsBallType == ProductsBallType.Normal)// 早切割前普通气球受外力影响
            {
                if(transform.position.y > _mapRoot.GetMotionClipPos().y)
                {
                    // _forceAdded is set even when x is inside ±2.6 and no force is applied, so
                    // every pass here starts a 5 s lockout.
                    if (_forceAdded) return;
                    _forceAdded = true;

                    float pushForce = 1000.0f;
                    if (transform.position.x <= -2.6f)
                        _rig.AddForce(Vector3.right * pushForce);
                    else if (transform.position.x >= 2.6f)
                        _rig.AddForce(-Vector3.right * pushForce);

                    // Clears the flag 5 s later through the logic scheduler, which allows the next
                    // push.
                    GameController._instance.mLogicScheduler.Schedule(() => 
                    {
                        _forceAdded = false;
                    }, 5.0f);
                }
            }
        }
    }

    /// <summary>
    /// Used for the Smaller pieces made by a Normal split; with isMetals the sprite is hidden and
    /// the Effects child is shown instead. For a Normal ball neither branch runs, so only the data
    /// and index are stored.
    /// </summary>
    public void SetDataAndSpriteSm(CurrentBallData _data, bool isMetals = false)
    {
        _mCurrentBallData = _data;
        _mIndexID = _data._indexID;
        if (_productsBallType == ProductsBallType.Big)
        {
            _msprite.sprite = _data._mspriteBig;
        }
        else if (_productsBallType == ProductsBallType.Smaller)
        {
            _msprite.sprite = _data._mspriteSmall;
            if (isMetals)
            {
                isRareMetals = isMetals;
                _msprite.sprite = null;
                Effects.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// pieceIndex 0 to 2 picks which third of the sprite a Normal piece shows, matching the three
    /// calls in OnDivision; any other index leaves the previous sprite. Normal pieces also roll for
    /// the rare-metal bonus.
    /// </summary>
    public void SetDataAndSprite(CurrentBallData _data, int pieceIndex = 0)
    {
        _mCurrentBallData = _data;
        _mIndexID = _data._indexID;
        if (_productsBallType == ProductsBallType.Big)
        {
            _msprite.sprite = _data._mspriteBig;
        }
        else if (_productsBallType == ProductsBallType.Normal)
        {
            if (pieceIndex == 0) _msprite.sprite = _data._msprite0;
            else if (pieceIndex == 1) _msprite.sprite = _data._msprite1;
            else if (pieceIndex == 2) _msprite.sprite = _data._msprite2;

            ActualizeRandomSPBuff();
        }
        else if (_productsBallType == ProductsBallType.Smaller)
        {
            _msprite.sprite = _data._mspriteSmall;
        }
    }

    private void ActualizeRandomSPBuff()
    {
        // Only while buff slot 3 is active and holds RareMetals does a Normal piece get a 50%
        // chance, Random.Range(0, 1f) <= 0.5, to become a bonus ball.
        if (GameDataUtils._AllBuffsList[3].duration > 0 && GameDataUtils._AllBuffsList[3].StrID.Equals("RareMetals"))
        {
            if (Random.Range(0, 1f) <= 0.5f)
            {
                _msprite.sprite = null;
                Effects.gameObject.SetActive(true);
                isRareMetals = true;
            }
        }
    }

    /// <summary>
    /// set GravityScale ,if ball is normal set Normal ball radio 
    /// </summary>
    public void SetGravityScale()
    {
        // Does the same gravity and radius setup as initRig, without moving or arming the ball.
        Rig.gravityScale = GameDataUtils.GravityFoce;
        if (_productsBallType == ProductsBallType.Normal)
        {
            CircleCollider2D cirCollider2D = _collider2D as CircleCollider2D;
            cirCollider2D.radius = GameDataUtils.normalBallRadius;
        }
    }

    // 初始化气球（用一个气球分裂的三个气球）的坐标值
    public void initRig(Vector3 pos)
    {
        // Caches the map root from GameController; FixedUpdate, Update and OnMouseUp read it
        // later.
        if (_mapRoot == null) _mapRoot = GameController._instance._mapRoot;
        clipTrans = _mapRoot.MotionClip.ClipPoint;
        ClipPos = clipTrans.position;
        Rig.gravityScale = GameDataUtils.GravityFoce;

        if (_productsBallType == ProductsBallType.Normal)
        {
            CircleCollider2D cirCollider2D = _collider2D as CircleCollider2D;
            cirCollider2D.radius = GameDataUtils.normalBallRadius;
        }
        // Clears per-life flags left over from any earlier use of this pooled object.
        isHasTrigger = false;
        isRareMetals = false;
        transform.position = pos;
        Rig.isKinematic = false;              
        _collider2D.enabled = true;
        // Arming is delayed 0.1 s, so the split, fall-out and collect checks do not run on the
        // frame the ball is placed.
        GameController._instance.mLogicScheduler.Schedule(() => 
        {
            _isRecycled = true;
        }, 0.1f);
    }

    public void ReinitRig()
    {
        // Effects is null on Big balls, hence the null check.
        if(Effects != null && Effects.gameObject.activeSelf)
        {
            Effects.gameObject.SetActive(false);
        }


        // Turns off collisions and physics motion and parks the ball at (1000, 1000, 1000), above
        // every y check in FixedUpdate.
        _collider2D.enabled = false;
        Rig.isKinematic = true;
        _isRecycled = false;
        _rig.velocity = Vector3.zero;
        _rig.angularVelocity = 0.0f;
        transform.localRotation = Quaternion.identity;
        transform.position = Vector3.one * 1000;
    }

    /// <summary>
    /// Returns true if any overlapped collider is not this ball's own; an empty array returns
    /// false.
    /// </summary>
    private bool IslegalCollider(Collider2D[] colliders)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            if (!colliders[i].Equals(_collider2D))
            {
                return true;
            }
        }
        return false;
    }

    private void OnSmallBallCollect()
    {
        // The ball goes back to the pool first; the payout below only reads its stored data and
        // rare flag.
        CommonWorkFlow.PoolManager._ins.EnQueueProductToPool(_productsBallType, this);
        BigInteger addMoney = _mCurrentBallData.WorthBase;
        // multi sums every buff slot's Multi, except slot 4, which adds 1 plus 5% of its Multi;
        // for example, if only slot 4 is set, with Multi 2, multi = 1 + 0.1 = 1.1.
        float multi = 0.0f;

        // 是否有buff加成
        for (int i = 0; i < GameDataUtils._AllBuffsList.Length; i++)
        {
            if (i == 4)
            {
                multi += (1 + (GameDataUtils._AllBuffsList[i].Multi * 0.05f));
            }
            else
            {
                multi += GameDataUtils._AllBuffsList[i].Multi;
            }
        }

        if(multi.Equals(0)) multi = 1;

        // Rare-metal balls add a level-banded bonus where the first matching band wins; for
        // example, level 17 fails < 16 and passes < 18, adding 10. The flag is then cleared so the
        // pooled object does not carry it into its next use.
        if (isRareMetals)
        {
            if (GameDataUtils._currentLevel < 16) multi += 4.0f;
            else if (GameDataUtils._currentLevel < 18) multi += 10.0f;
            else if (GameDataUtils._currentLevel < 20) multi += 40.0f;
            else if (GameDataUtils._currentLevel < 22) multi += 10.0f;
            else if (GameDataUtils._currentLevel < 25) multi += 20.0f;
            else if (GameDataUtils._currentLevel < 27) multi += 45.0f;
            else if (GameDataUtils._currentLevel < 29) multi += 250.0f;
            else if (GameDataUtils._currentLevel < 30) multi += 30.0f;
            else if (GameDataUtils._currentLevel < 35) multi += 50.0f;
            else if (GameDataUtils._currentLevel < 38) multi += 70.0f;
            else if (GameDataUtils._currentLevel < 39) multi += 100.0f;
            else if (GameDataUtils._currentLevel < 42) multi += 130.0f;
            else if (GameDataUtils._currentLevel < 45) multi += 175.0f;
            else if (GameDataUtils._currentLevel < 47) multi += 50.0f;
            else if (GameDataUtils._currentLevel < 50) multi += 180.0f;
            else if (GameDataUtils._currentLevel < 53) multi += 350.0f;
            else if (GameDataUtils._currentLevel < 55) multi += 150.0f;
            else if (GameDataUtils._currentLevel < 60) multi += 280.0f;
            else if (GameDataUtils._currentLevel < 63) multi += 420.0f;
            else if (GameDataUtils._currentLevel < 68) multi += 630.0f;
            else if (GameDataUtils._currentLevel < 70) multi += 910.0f;
            else if (GameDataUtils._currentLevel < 75) multi += 230.0f;
            else if (GameDataUtils._currentLevel < 80) multi += 350.0f;
            else multi += 300.0f;
            isRareMetals = false;
        }

        // 火焰 count
        if (GameDataUtils._AllBuffsList[3].duration > 0 && GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower") && GameDataUtils._currentLevel >= 6)
        {
            // This table applies only while buff slot 3 is Firepower and the level is at least 6,
            // and it adds on top of any rare-metal bonus above.
            if (GameDataUtils._currentLevel < 16) multi += 2.0f;
            else if (GameDataUtils._currentLevel < 18) multi += 4.0f;
            else if (GameDataUtils._currentLevel < 20) multi += 20.0f;
            else if (GameDataUtils._currentLevel < 22) multi += 3.0f;
            else if (GameDataUtils._currentLevel < 25) multi += 5.0f;
            else if (GameDataUtils._currentLevel < 27) multi += 15.0f;
            else if (GameDataUtils._currentLevel < 28) multi += 30.0f;
            else if (GameDataUtils._currentLevel < 29) multi += 50.0f;
            else if (GameDataUtils._currentLevel < 30) multi += 7.0f;
            else if (GameDataUtils._currentLevel < 35) multi += 10.0f;
            else if (GameDataUtils._currentLevel < 38) multi += 14.0f;
            else if (GameDataUtils._currentLevel < 39) multi += 20.0f;
            else if (GameDataUtils._currentLevel < 42) multi += 46.0f;
            else if (GameDataUtils._currentLevel < 45) multi += 60.0f;
            else if (GameDataUtils._currentLevel < 47) multi += 20.0f;
            else if (GameDataUtils._currentLevel < 50) multi += 50.0f;
            else if (GameDataUtils._currentLevel < 52) multi += 100.0f;
            else if (GameDataUtils._currentLevel < 54) multi += 300.0f;
            else if (GameDataUtils._currentLevel < 55) multi += 25.0f;
            else if (GameDataUtils._currentLevel < 60) multi += 170.0f;
            else if (GameDataUtils._currentLevel < 63) multi += 255.0f;
            else if (GameDataUtils._currentLevel < 65) multi += 20.0f;
            else if (GameDataUtils._currentLevel < 68) multi += 225.0f;
            else if (GameDataUtils._currentLevel < 70) multi += 325.0f;
            else if (GameDataUtils._currentLevel < 75) multi += 130.0f;
            else if (GameDataUtils._currentLevel < 80) multi += 390.0f;
            else multi += 180.0f;
        }

        // multi is scaled by 1000 and truncated to int before the BigInteger multiply, so any part
        // below 0.001 is dropped; for example, multi 2.5 becomes 2500.
        addMoney = GameDataUtils.MultiplyBigInteger(addMoney, (BigInteger)((int)(multi*1000)));

        // The same amount feeds experience and is added to the current money.
        GameController._instance.AddCurrentExpUnit(addMoney, false);
        GameDataUtils._currentMoney += addMoney;
    }

    // 气球掉落
    private void OnBallFallOut()
    {
        // A ball that fell below y -5 returns to the pool and is parked with no payout.
        _isRecycled = false;
        PoolManager._ins.EnQueueProductToPool(_productsBallType, this);
        ReinitRig();
    }

    private void OnDivision()
    {
        // Disarmed before spawning, so this ball does no further per-frame work; every caller
        // follows with ReinitRig to park it.
        _isRecycled = false;
        _divisionPos = transform.position;

        // A Big ball yields three Normal pieces showing sprites 0, 1 and 2; a Normal piece yields
        // three Smaller pieces that inherit its rare flag. Every child spawns at the split
        // position.
        if (this._productsBallType == ProductsBallType.Big)
        {
            ProductsBall normal0 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, _divisionPos, true);
            normal0.SetDataAndSprite(_mCurrentBallData, 0);

            ProductsBall normal1 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, _divisionPos, true);
            normal1.SetDataAndSprite(_mCurrentBallData, 1);

            ProductsBall normal2 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, _divisionPos, true);
            normal2.SetDataAndSprite(_mCurrentBallData, 2);
        }
        else if (_productsBallType == ProductsBallType.Normal)
        {
            ProductsBall small0 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, _divisionPos, true);
            small0.SetDataAndSpriteSm(_mCurrentBallData, isRareMetals);
            
            ProductsBall small1 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, _divisionPos, true);
            small1.SetDataAndSpriteSm(_mCurrentBallData, isRareMetals);

            ProductsBall small2 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, _divisionPos, true);
            small2.SetDataAndSpriteSm(_mCurrentBallData, isRareMetals);
        }

        // 球池回收利用
        CommonWorkFlow.PoolManager._ins.EnQueueProductToPool(this._productsBallType, this);
    }

    /// <summary>
    /// Only Big balls react to taps. During guidance a tap counts only when the map root allows it;
    /// otherwise it needs an active touch with the selected UI object named DropContent. Either
    /// path splits the ball, parks it, shakes the camera and counts the tap.
    /// </summary>
    private void OnMouseUp()
    {
        if (_productsBallType == ProductsBallType.Big)
        {
            if (GameDataUtils.IsinGuidance)
            {
                if (!_mapRoot.guidanceBallClick) return;
                _mapRoot.OnClickProBallInGuidance();
                SDKSupervisorDemo.GADesignEvent("Guide_HitTheCar");
                OnDivision();
                ReinitRig();
                Camera.main.GetComponent<CommonWorkFlow.ShakeCamera>().shake(1);
                GameDataUtils._achievementBuriedPoint._TapAndBreak++;
            }
            else if (Input.touchCount > 0 && EventSystem.current.currentSelectedGameObject != null &&
            EventSystem.current.currentSelectedGameObject.name.Equals("DropContent"))
            {
                OnDivision();
                ReinitRig();
                Camera.main.GetComponent<CommonWorkFlow.ShakeCamera>().shake(1);
                GameDataUtils._achievementBuriedPoint._TapAndBreak++;
            }
        }
    }

    // 游戏过程中气球是否往中间移动的制定
    private bool MoveOrRecycleBalls()
    {
        // Only Smaller pieces move here: below y -2.3 their velocity is overwritten each step and
        // gravity is off. With t = Speed / 0.15 * 0.12, a plate speed of 0.15 gives t = 0.12, a
        // sideways term of 7.2 times GarbgeDir and a downward speed of 1.32.
        if (_productsBallType == ProductsBallType.Smaller)
        {
            if (transform.position.y <= -2.3f)
            {
                float t = _mapRoot.DPlateing.Speed / 0.15f * 0.12f;
                _rig.velocity = _mapRoot.GarbgeDir * Vector2.right * 60f * t + Vector2.down * (1.2f+t);
                _rig.gravityScale = 0;
            }

            // Returning true past x ±2.9 makes FixedUpdate collect the piece.
            if (transform.position.x > 2.9f || transform.position.x < -2.9f)
            {
                return true;
            }
        }
        return false;
    }
}
