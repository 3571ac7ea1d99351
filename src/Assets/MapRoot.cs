/*
 * Runs the factory scene: it spawns product balls from the output positions on a repeating timer,
 * checks two warning points for pile-ups that pause spawning, and applies product and part
 * purchases to the shared GameDataUtils tables and to the live scene objects. Ongoing behaviour
 * runs as self-rescheduling callbacks on the LogicScheduler picked up in initMapRoot. Most of
 * these callbacks carry a string tag, so they can be unscheduled and restarted. The Start
 * coroutine kicks the loops off once. Buffs live in GameDataUtils._AllBuffsList by fixed slot (0
 * timed multiplier, 1 stacked boost and cash multipliers, 2 CashX2, 3 random SP effect, 4 star
 * stack, 5 truck), and part data is read by fixed index (0 output rate, 1 press speed, 3 crusher
 * speed). Achievement, level, gift and countdown logic also sit here, and UI learns of each change
 * through named events dispatched afterwards.
 */
using UnityEngine;
using CommonWorkFlow;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class MapRoot : MonoBehaviour
{

    /// <summary>
    /// Serialized so a starting flow state can be set in the inspector. Once WaringFlowWillBeBlock
    /// runs, it overwrites the value every 0.25 seconds, and LocalLoopCreateBall reads it to decide
    /// whether to spawn or back off.
    /// </summary>
    [SerializeField]
    private FactoryFlowState _mfactoryFlowState;
    public FactoryFlowState MfactoryFlowState
    {
        get { return _mfactoryFlowState; }
        set { _mfactoryFlowState = value; }
    }
    private int _garbgeDir;
    /// <summary>
    /// Receives press speed and size from UpdatePartsData, and colour and speed overrides from the
    /// boost and SP buff code.
    /// </summary>
    private MotionClip _motionClip;
    /// <summary>
    /// Only its glow alpha is driven here, rising and falling with the boost ratio.
    /// </summary>
    private BallsCollector _ballsCollector;
    /// <summary>
    /// Holds the spawn positions and their animators; CreateBallOnce pairs position i with product
    /// data i.
    /// </summary>
    private ProjectOutPosList _projectOutPosList;

    /// <summary>
    /// Pool that spawned balls come from; its three CurrentBallsInWorld lists are scanned to
    /// refresh live balls after upgrades and to count pile-ups.
    /// </summary>
    private PoolManager _poolManager;
    /// <summary>
    /// Receives crusher speed, size, teeth count, teeth size and division point from the part and
    /// boost code.
    /// </summary>
    private DPlateing _dPlateing;
    /// <summary>
    /// Provides the two points that WaringFlowWillBeBlock measures against, and shows the warning
    /// effect for either stage.
    /// </summary>
    private WarningLines _warningLines;
    /// <summary>
    /// Taken from GameController in initMapRoot; every timed loop in this class is scheduled
    /// through it.
    /// </summary>
    private LogicScheduler _mScheduler;
    private ProjectSpecific _projectSpecific;
    /// <summary>
    /// Found in Awake. It is moved onto the guided ball in UIMainGuidanceEnd and parked at
    /// (-20,-20,-20) once that ball is clicked.
    /// </summary>
    [HideInInspector] public Animation guidanceFigerAnim;
    public int GarbgeDir
    {
        get
        {
            return _garbgeDir;
        }

        set
        {
            _garbgeDir = value;
        }
    }

    public MotionClip MotionClip
    {
        get
        {
            return _motionClip;
        }

        set
        {
            _motionClip = value;
        }
    }

    public BallsCollector BallsCollector
    {
        get
        {
            return _ballsCollector;
        }
    }

    public DPlateing DPlateing
    {
        get
        {
            return _dPlateing;
        }
    }

    /// <summary>
    /// These event objects are reused for every dispatch; their iShow and animation fields are
    /// recomputed just before each send, so listeners see only the latest state.
    /// </summary>
    private CEventObj UpgradeExclamationEventObj = new CEventObj();
    private CEventObj VehicleExclamationEventObj = new CEventObj();
    private CEventObj AchievemrntEventObj = new CEventObj();
    private CEventObj animationEvent = new CEventObj();

    /// <summary>
    /// Must be assigned from outside before a product unlock or the end of guidance, because both
    /// call LerpPos on it to scroll the camera.
    /// </summary>
    public DropCameraScroll DropCtrl
    {
        get
        {
            return _DropCtrl;
        }
        set
        {
            _DropCtrl = value;
        }
    }
    private DropCameraScroll _DropCtrl;
    /// <summary>
    /// Atlas path resolved once in Awake; every star sprite load in the upgrade methods reads from
    /// this group.
    /// </summary>
    private string strTexGroup;

    /// <summary>
    /// 乘数
    /// </summary>
    public int Boost_Num;
    /// <summary>
    /// 等级升级次数
    /// </summary>
    public int VehicleLvUp_Num;
    /// <summary>
    /// 升级次数
    /// </summary>
    public int UpgradesLvUp_Num;

    /// <summary>
    /// Limits FreetoUpgradeBall to two offers. Nothing in this class resets it, so the cap holds
    /// for the lifetime of this component.
    /// </summary>
    private int _freetoUpgradeCount;

    /// <summary>
    /// Press speed saved when guidance stops the press, restored by OnClickProBallInGuidance.
    /// </summary>
    private float speedBeforeGuidance;
    /// <summary>
    /// False only during the six-second wait in UIMainGuidanceEnd, before the finger hint is placed
    /// on the guided ball.
    /// </summary>
    public bool guidanceBallClick = true;
    /// <summary>
    /// Set five seconds after the guided ball is clicked; OnlevelUpState ends guidance only once
    /// this is true.
    /// </summary>
    public bool guidancethreePoint = false;

    public Vector3 GetMotionClipPos()
    {
        // Valid only after initMapRoot has set the motion clip.
        return _motionClip.ClipPoint.position;
    }

    void Awake()
    {
        guidanceFigerAnim = transform.Find("shouzhi").GetComponent<Animation>();
        // Resolved once so the upgrade methods can load star sprites without recomputing the path.
        strTexGroup = EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup);
    }

    #region new 
    /// <summary>
    /// 初始化地图
    /// </summary>
    public void initMapRoot()
    {
        // Looks up the child components by fixed child path; the names must match the scene
        // hierarchy or GetComponent fails. This must run before Start's loops fire, because
        // spawning, warnings and part loading all use these references.
        _poolManager = PoolManager._ins;
        MotionClip = transform.Find("MotionClip").GetComponent<MotionClip>();
        _ballsCollector = transform.Find("GarbageCollect").GetComponent<BallsCollector>();
        _projectOutPosList = transform.Find("ProjectOutPosList").GetComponent<ProjectOutPosList>();
        _dPlateing = transform.Find("DPlateing").GetComponent<DPlateing>();
        _warningLines = transform.Find("WarningLines").GetComponent<WarningLines>();
        _projectSpecific = transform.Find("WorldBallList/BigProjectSpecific").GetComponent<ProjectSpecific>();
        _mScheduler = GameController._instance.mLogicScheduler;
    }
    private bool isNeedResetOutput = false;
    /// <summary>
    /// Start runs as a coroutine. Spawning begins first, the pile-up checker a frame later, and
    /// saved part data is applied after another frame. The countdown, buff, gift and achievement
    /// loops start only after that, so each starts from loaded values.
    /// </summary>
    IEnumerator Start()
    {
        // During guidance this returns at once without rescheduling, and spawning waits for
        // EndOftheGuidance.
        LocalLoopCreateBall();
        yield return new WaitForEndOfFrame();
        WaringFlowWillBeBlock();
        yield return new WaitForEndOfFrame();
        loadPartsDataStartGame();
        yield return new WaitForEndOfFrame();
        // The three buff countdowns are restarted here so that durations loaded from save, or cut
        // by ReduceAllBuffTime, keep ticking.
        LoopCheckBuffState();
        LoopCheckBuffState2();
        LoopCheckBuffState3();
        LoopRandomEventSPApper();
        LoopFastCashCD();
        LoopCheckAchievementState();
        LoopGameGiftTime();
        LoopTruckPanel();
        LoopLevelUpCD();
        CheckGuidanceOpen();
        // Runs after loadPartsDataStartGame, so an SP buff still active from save overrides the
        // part values just applied.
        DispatchBuff();
        // Logs the gift "Appear" event under the prefix chosen by the current giftID.
        GameAnalyticsRecord("Appear");
    }

    void CheckGuidanceOpen()
    {
        // Guidance lets the press run for three seconds and then stops it. The earlier speed is
        // kept so OnClickProBallInGuidance can restore it.
        if (GameDataUtils.IsinGuidance)
        {
            CommonFlowEventMonitor._ins.DispatchDBEvent("GuidanceOpenVehicle");
            speedBeforeGuidance = _motionClip.Speed;
            _mScheduler.Schedule(() =>
           {
               _motionClip.Speed = 0f;
           }, 3f, string.Empty);
        }
    }

    public void UIMainGuidanceEnd()
    {
        // Spawns by hand, because the timed spawn loop is held off during guidance. CreateBallOnce
        // returns the ball from the last unlocked output.
        ProductsBall ball = CreateBallOnce();
        var b = ball.MCurrentBallData;
        // The guided ball is worth ten times its base. The changed data is assigned back through
        // MCurrentBallData, so the ball holds the raised value.
        b.WorthBase *= 10;
        ball.MCurrentBallData = b;
        guidanceBallClick = false;
        // After six seconds the finger hint is placed on the ball and the camera scrolls to a
        // fixed position. Clicking stays disabled until then.
        _mScheduler.Schedule(() =>
        {
            guidanceFigerAnim.transform.position = ball.transform.position;
            _DropCtrl.LerpPos(13665);
            guidanceBallClick = true;
        }, 6f, string.Empty);
    }

    public void OnClickProBallInGuidance()
    {
        // Undoes the stop from CheckGuidanceOpen. Five seconds later guidancethreePoint arms the
        // level-up path that ends guidance.
        _motionClip.Speed = speedBeforeGuidance;
        guidanceFigerAnim.transform.position = Vector3.one * -20;
        _mScheduler.Schedule(() =>
        {
            guidancethreePoint = true;
        }, 5f, string.Empty);
    }

    public void EndOftheGuidance()
    {
        // Clearing the flag first matters, because LocalLoopCreateBall returns early while
        // guidance is on.
        GameDataUtils.IsinGuidance = false;
        LocalLoopCreateBall();
        LoopRandomEventSPApper();
    }

    /// <summary>
    /// 创建产品
    /// </summary>
    public ProductsBall CreateBallOnce()
    {
        ProductsBall productsBall = null;
        // Index i addresses OutPutPos, _ballOptionData and _currentBallDatas together, so both
        // data lists need at least as many entries as there are output positions. Locked outputs
        // are skipped.
        for (int i = 0; i < _projectOutPosList.OutPutPos.Length; i++)
        {
            if (!GameDataUtils._ballOptionData[i].isLock)
            {
                PlayerRandomBuffAnimator(i);
                // Even outputs push right, since -Vector2.left * 2 is (2, 0). Odd outputs push
                // left with (-2, 0). For example, outputs 0, 2 and 4 send balls right and outputs
                // 1 and 3 send them left.
                if (i % 2 == 0)
                {
                    var temp_productsBall = _poolManager.DequeueProductForPool(ProductsBallType.Bingger, _projectOutPosList.OutPutPos[i].position);
                    temp_productsBall.Rig.velocity = -Vector2.left * 2;
                    temp_productsBall.SetDataAndSpriteSm(GameDataUtils._currentBallDatas[i]);
                    productsBall = temp_productsBall;
                }
                else
                {
                    var temp_productsBall = _poolManager.DequeueProductForPool(ProductsBallType.Bingger, _projectOutPosList.OutPutPos[i].position);
                    temp_productsBall.Rig.velocity = Vector2.left * 2;
                    temp_productsBall.SetDataAndSpriteSm(GameDataUtils._currentBallDatas[i]);
                    productsBall = temp_productsBall;
                }
            }
        }

        // Null when every output is locked; otherwise the ball from the highest unlocked index.
        return productsBall;
    }

    public void RestCreateball()
    {
        // The pending tagged spawn is cancelled first so that the immediate restart does not run
        // alongside an older chain.
        _mScheduler.UnSchedule("LocalLoopCreateBall");
        LocalLoopCreateBall();
    }

    /// <summary>
    /// 定时生成产品    
    /// </summary>
    private void LocalLoopCreateBall()
    {
        if (GameDataUtils.IsinGuidance) return;
        // While either stage is blocked, no ball is created and this chain ends. ReStartGameLoop
        // schedules a retry in three seconds, which runs this check again.
        if (_mfactoryFlowState == FactoryFlowState.ExtrusionBlock
                || _mfactoryFlowState == FactoryFlowState.CrushBlock)
        {
            ReStartGameLoop();
            return;
        }
        CreateBallOnce();

        // The interval is read each time, so a change to LoopCreateBallTime from parts or SP buffs
        // takes effect from the next tick.
        _mScheduler.Schedule(LocalLoopCreateBall, GameDataUtils.LoopCreateBallTime, "LocalLoopCreateBall");
    }

    public void ReStartGameLoop()
    {
        // In either blocked state, spawning is retried after three seconds. CrushBlock also
        // reschedules MotionClip.LoopMotionClip after two seconds. In any other state nothing is
        // scheduled.
        if (_mfactoryFlowState == FactoryFlowState.ExtrusionBlock
                || _mfactoryFlowState == FactoryFlowState.CrushBlock)
        {
            if (_mfactoryFlowState == FactoryFlowState.ExtrusionBlock)
            {
                _mScheduler.Schedule(LocalLoopCreateBall, 3f, "LocalLoopCreateBall");
            }

            if (_mfactoryFlowState == FactoryFlowState.CrushBlock)
            {
                _mScheduler.Schedule(LocalLoopCreateBall, 3f, "LocalLoopCreateBall");
                _mScheduler.Schedule(MotionClip.LoopMotionClip, 2f, "LoopMotionClip");
            }
        }
    }

    /// <summary>
    /// 产品堆积时报警
    /// </summary>
    private void WaringFlowWillBeBlock()
    {
        int carsAtPress = 0;
        int chunksAtCrusher = 0;

        // Counts balls from the first pool that sit at or below y = 10 and within 1 unit of the
        // first warning point.
        for (int i = 0; i < _poolManager.CurrentBallsInWorld0.Count; i++)
        {
            var t_p = _poolManager.CurrentBallsInWorld0[i].transform.position;
            if (t_p.y <= 10 && Vector3.Distance(_warningLines.MWarningPoint0, t_p) < 1f)
            {
                carsAtPress++;
            }
        }

        // Counts balls from the second pool that sit at or below y = 2.85 and within 0.75 of the
        // second warning point.
        for (int i = 0; i < _poolManager.CurrentBallsInWorld1.Count; i++)
        {
            var t_p = _poolManager.CurrentBallsInWorld1[i].transform.position;
            if (t_p.y <= 2.85f && Vector3.Distance(_warningLines.MWarningPoint1, t_p) < 0.75f)
            {
                chunksAtCrusher++;
            }
        }

        // Two or more balls at the first point mean ExtrusionBlock; fewer reset the state to
        // NormalFlow.
        if (carsAtPress > 1)
        {
            _warningLines.ShowWarningEffect(0);
            _mfactoryFlowState = FactoryFlowState.ExtrusionBlock;
        }
        else
        {
            _mfactoryFlowState = FactoryFlowState.NormalFlow;
        }

        // Checked after the first stage, so with 2 balls at the first point and 4 at the second
        // the final state is CrushBlock.
        if (chunksAtCrusher > 3)
        {
            _warningLines.ShowWarningEffect(1);
            _mfactoryFlowState = FactoryFlowState.CrushBlock;
        }

        // Re-runs every 0.25 seconds under its tag, so the flow state tracks the scene.
        _mScheduler.Schedule(WaringFlowWillBeBlock, 0.25f, "WaringFlowWillBeBlock");
    }
    #endregion
    #region Level-Ball


    /// <summary>
    /// 解锁产品
    /// </summary>
    public void UnLockProduction()
    {
        // The badge flag is cleared and then set again if any locked product above index 0 has
        // reached its unlock level.
        VehicleExclamationEventObj.iShow = false;
        for (int i = 0; i < GameDataUtils._currentBallDatas.Count; i++)
        {
            OptionData t_o = GameDataUtils._ballOptionData[i];
            BigInteger t_cost_price = GameDataUtils._currentBallDatas[i].CostBase;

            // Product 0 has no level gate and is greyed only by money.
            if (i != 0)
            {
                if (t_o.isLock)
                {
                    // A locked product is greyed while the player level is below its entry in
                    // levelModelists. For example, at level 3 with a requirement of 5 it stays
                    // grey; from level 5 it is shown as available and raises the badge.
                    if (GameDataUtils._currentLevel < GameDataUtils.levelModelists[i])
                    {
                        t_o.isNeedGery = true;
                    }
                    else
                    {
                        VehicleExclamationEventObj.iShow = true;
                        t_o.isNeedGery = false;
                    }
                }
                else
                {
                    // Unlocked products are greyed when money is below the next cost. For example,
                    // money 120 against cost 150 gives grey.
                    t_o.isNeedGery = GameDataUtils._currentMoney >= t_cost_price ? false : true;
                }
            }
            else
            {
                t_o.isNeedGery = GameDataUtils._currentMoney >= t_cost_price ? false : true;
            }
            // Stores the updated record back into the shared list before the UI refresh events
            // read it.
            GameDataUtils._ballOptionData[i] = t_o;
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBallScrollItem");
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowVehicleExclamation", VehicleExclamationEventObj);

    }

    public void UpgradeCarRangeLevel(int rangeLevel)
    {
        // Applies a multi-level upgrade to every unlocked product. The loop bound is
        // _ballOptionData, and the same index is used for _currentBallDatas and _worldBallDatas.
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            var t_o = GameDataUtils._ballOptionData[i];
            var currBallData = GameDataUtils._currentBallDatas[i];
            if (!t_o.isLock)
            {
                t_o.IsUpgrades = true;
                t_o.isLock = false;

                // Finds the first star threshold the level is still below. A star is awarded if
                // the level plus 20 reaches it. The else-if chain allows at most one star per
                // product per call. For example, with thresholds of 25, 50 and 100, level 40 is
                // below 50 and 60 reaches it, so the second star is granted.
                if (t_o._mPromotionLevel < GameDataUtils._LevelPromis[0])
                {
                    if (t_o._mPromotionLevel + 20 >= GameDataUtils._LevelPromis[0])
                    {
                        // The analytics event uses _indexID + 1 while the sprite names use the
                        // list index i + 1.
                        SDKSupervisorDemo.GADesignEvent("Car" + (currBallData._indexID + 1) + "_Star",  "1");
                        currBallData._mspriteBig = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_1");
                        currBallData._msprite0 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_1_Detail1");
                        currBallData._msprite1 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_1_Detail2");
                        currBallData._msprite2 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_1_Detail3");
                        // The star count feeds the top-bar text, and AddStarBuff adds one to the
                        // permanent multiplier in slot 4.
                        GameDataUtils._totalStarCount++;
                        AddStarBuff();
                    }
                }
                else if (t_o._mPromotionLevel < GameDataUtils._LevelPromis[1])
                {
                    if (t_o._mPromotionLevel + 20 >= GameDataUtils._LevelPromis[1])
                    {
                        SDKSupervisorDemo.GADesignEvent("Car" + (currBallData._indexID + 1) + "_Star",  "2");
                        currBallData._mspriteBig = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_2");
                        currBallData._msprite0 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_2_Detail1");
                        currBallData._msprite1 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_2_Detail2");
                        currBallData._msprite2 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_2_Detail3");
                        GameDataUtils._totalStarCount++;
                        AddStarBuff();
                    }
                }
                else if (t_o._mPromotionLevel < GameDataUtils._LevelPromis[2])
                {
                    if (t_o._mPromotionLevel + 20 >= GameDataUtils._LevelPromis[2])
                    {
                        SDKSupervisorDemo.GADesignEvent("Car" + (currBallData._indexID + 1) + "_Star",  "3");
                        currBallData._mspriteBig = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_3");
                        currBallData._msprite0 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_3_Detail1");
                        currBallData._msprite1 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_3_Detail2");
                        currBallData._msprite2 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (i + 1) + "_3_Detail3");
                        GameDataUtils._totalStarCount++;
                        AddStarBuff();
                    }
                }

                // Repeats the single-step upgrade rangeLevel times. Each step scales worth and
                // cost by the world factors, which are truncated to int, and raises the promotion
                // level by one.
                for (int m = 0; m < rangeLevel; m++)
                {
                    BigInteger tempSell = GameDataUtils.MultiplyBigInteger(currBallData.WorthBase, new BigInteger((int)GameDataUtils._worldBallDatas[i].WorthFactor));
                    BigInteger tempCost = GameDataUtils.MultiplyBigInteger(currBallData.CostBase, new BigInteger((int)GameDataUtils._worldBallDatas[i].CostFactor));

                    currBallData.WorthBase = tempSell;
                    currBallData.CostBase = tempCost;

                    // The option labels mirror the new cost and worth so the list UI shows them.
                    t_o._mlebelBtntext = tempCost;
                    t_o._mlebelPrice = tempSell;

                    t_o._mPromotionLevel++;
                }

                // The data is written back before UpBallSellPrice, so balls already in the scene
                // pick up the new worth and sprites.
                GameDataUtils._ballOptionData[i] = t_o;
                GameDataUtils._currentBallDatas[i] = currBallData;
                UpBallSellPrice(_poolManager.CurrentBallsInWorld0, i, currBallData);
                UpBallSellPrice(_poolManager.CurrentBallsInWorld1, i, currBallData);
                UpBallSellPrice(_poolManager.CurrentBallsInWorld2, i, currBallData);
            }
        }
        // Recomputes grey states because costs changed.
        UnLockProduction();

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTopStarCount");
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney");
    }

    /// <summary>
    /// 购买或者升级产品
    /// </summary>
    /// <param name="indexItemID"></param>
    public void BuyOrUpgrateItemBall(int indexItemID)
    {
        // Handles both first-time unlocks and paid upgrades for one product.
        OptionData t_o = GameDataUtils._ballOptionData[indexItemID];
        CurrentBallData t_c = GameDataUtils._currentBallDatas[indexItemID];

        // A locked product whose level requirement is not met only refreshes the UI. A locked
        // product that meets it is unlocked without a money charge.
        if (t_o.isLock)
        {
            if (GameDataUtils._currentLevel < GameDataUtils.levelModelists[indexItemID])
            {
                UnLockProduction();
                return;
            }
        }
        else
        {
            // Upgrades need money at least equal to CostBase. For example, 100 against a cost of
            // 150 gives a negative difference, so the method only refreshes and returns.
            if (GameDataUtils._currentMoney - t_c.CostBase < 0)
            {
                UnLockProduction();
                return;
            }
            GameDataUtils._currentMoney -= t_c.CostBase;
        }

        if (t_o.isLock)
        {
            // Unlock-only side effects: analytics level progress, and the guided score UI for
            // indices 3, 5 and 7.
            Umeng.GA.FinishLevel("Level-" + indexItemID);
            Umeng.GA.StartLevel("Level-" + (indexItemID + 1));
            SDKSupervisorDemo._ins.FBDataLevel(indexItemID + 1);
            if (indexItemID.Equals(3) || indexItemID.Equals(5) || indexItemID.Equals(7))
            {
                GameController._instance.OpenUIGuidedScore();
            }
            // Each newly unlocked index scrolls the camera to its own fixed position. Index 0
            // neither scrolls nor sets isNeedResetOutput. Indices above 11 do not scroll but still
            // set the flag.
            if (!indexItemID.Equals(0))
            {
                switch (indexItemID)
                {
                    case 1:
                        DropCtrl.LerpPos(11950);
                        break;
                    case 2:
                        DropCtrl.LerpPos(11350);
                        SDKSupervisorDemo._ins.UnlockForADS("3");
                        break;
                    case 3:
                        DropCtrl.LerpPos(10731);
                        break;
                    case 4:
                        DropCtrl.LerpPos(10080);
                        break;
                    case 5:
                        DropCtrl.LerpPos(9366);
                        break;
                    case 6:
                        DropCtrl.LerpPos(8611);
                        break;
                    case 7:
                        DropCtrl.LerpPos(7741);
                        break;
                    case 8:
                        DropCtrl.LerpPos(6810);
                        break;
                    case 9:
                        DropCtrl.LerpPos(5689);
                        break;
                    case 10:
                        DropCtrl.LerpPos(4324);
                        break;
                    case 11:
                        DropCtrl.LerpPos(2200);
                        break;
                }
                // Tells the end of this method to restart the spawn loop so the new output takes
                // part at once.
                isNeedResetOutput = true;
            }
            Umeng.GA.SetUserLevel(indexItemID);
        }
        else
        {
            // Plain upgrades add no output, so the spawn loop is left as it is.
            isNeedResetOutput = false;
        }

        // Counts unlocks as well as upgrades, since the early returns are the only paths that skip
        // it.
        VehicleLvUp_Num++;
        // FBDataUnlock is sent only when indices 1, 4 or 9 are unlocked, not when they are
        // upgraded.
        if (indexItemID.Equals(1) || indexItemID.Equals(4) || indexItemID.Equals(9))
        {
            if (t_o.isLock)
            {
                SDKSupervisorDemo._ins.FBDataUnlock(indexItemID + 1);
            }
        }


        // A single upgrade step: flags set, worth and cost scaled by the int-truncated world
        // factors, labels mirrored, and level raised by one.
        t_o.IsUpgrades = true;
        t_o.isLock = false;
        BigInteger tempSell = GameDataUtils.MultiplyBigInteger(t_c.WorthBase, new BigInteger((int)GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
        BigInteger tempCost = GameDataUtils.MultiplyBigInteger(t_c.CostBase, new BigInteger((int)GameDataUtils._worldBallDatas[indexItemID].CostFactor));

        t_c.WorthBase = tempSell;
        t_c.CostBase = tempCost;

        t_o._mlebelBtntext = tempCost;
        t_o._mlebelPrice = tempSell;

        t_o._mPromotionLevel++;


        // Uses exact equality after the increment. Because this path adds one level at a time, a
        // star fires when the level lands exactly on a threshold.
        if (t_o._mPromotionLevel == GameDataUtils._LevelPromis[0])
        {
            SDKSupervisorDemo.GADesignEvent("Car" + (t_c._indexID + 1) + "_Star",  "1");
            t_c._mspriteBig = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_1");
            t_c._msprite0 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_1_Detail1");
            t_c._msprite1 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_1_Detail2");
            t_c._msprite2 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_1_Detail3");
            GameDataUtils._totalStarCount++;
            AddStarBuff();
        }
        else if (t_o._mPromotionLevel == GameDataUtils._LevelPromis[1])
        {
            SDKSupervisorDemo.GADesignEvent("Car" + (t_c._indexID + 1) + "_Star",  "2");
            t_c._mspriteBig = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_2");
            t_c._msprite0 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_2_Detail1");
            t_c._msprite1 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_2_Detail2");
            t_c._msprite2 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_2_Detail3");
            GameDataUtils._totalStarCount++;
            AddStarBuff();
        }
        else if (t_o._mPromotionLevel == GameDataUtils._LevelPromis[2])
        {
            SDKSupervisorDemo.GADesignEvent("Car" + (t_c._indexID + 1) + "_Star",  "3");
            t_c._mspriteBig = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_3");
            t_c._msprite0 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_3_Detail1");
            t_c._msprite1 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_3_Detail2");
            t_c._msprite2 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, "Car" + (indexItemID + 1) + "_3_Detail3");
            GameDataUtils._totalStarCount++;
            AddStarBuff();
        }
        // Written back before the live balls are refreshed and before UnLockProduction recomputes
        // grey states from the new cost.
        GameDataUtils._ballOptionData[indexItemID] = t_o;
        GameDataUtils._currentBallDatas[indexItemID] = t_c;
        UpBallSellPrice(_poolManager.CurrentBallsInWorld0, indexItemID, t_c);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld1, indexItemID, t_c);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld2, indexItemID, t_c);
        UnLockProduction();

        // RestCreateball spawns right away unless guidance is on or the flow is blocked.
        if (isNeedResetOutput) RestCreateball();
		
		CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney");
    }

    /// <summary>
    /// 免费升级产品
    /// </summary>
    /// <param name="indexItemID"></param>
    private void FreetoUpgradeBall(int indexItemID)
    {
        // At most two offers; each one then has a five percent chance per call, since
        // Random.Range(0, 1f) must come out at or below 0.05.
        if (_freetoUpgradeCount >= 2)
        {
            return;
        }
        float roll = UnityEngine.Random.Range(0, 1f);
        if (roll <= 0.05f)
        {
            _freetoUpgradeCount++;

            CurrentBallData t_c = GameDataUtils._currentBallDatas[indexItemID];
            // tempWorth keeps the current worth so the UI can compare before and after.
            BigInteger temp_SellPrice = 0;
            BigInteger temp_CostPrice = 0;
            BigInteger tempWorth = 0;
            tempWorth = t_c.WorthBase;
            // One scaling step before the loop and nine inside it give a projection ten levels
            // ahead. Nothing is stored in GameDataUtils here; the projected prices only go to the
            // upgrade UI.
            temp_SellPrice = GameDataUtils.MultiplyBigInteger(t_c.WorthBase, new BigInteger((int)GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
            temp_CostPrice = GameDataUtils.MultiplyBigInteger(t_c.CostBase, new BigInteger((int)GameDataUtils._worldBallDatas[indexItemID].CostFactor));

            for (int i = 0; i < 9; i++)
            {
                temp_SellPrice = GameDataUtils.MultiplyBigInteger(temp_SellPrice, new BigInteger((int)GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
                temp_CostPrice = GameDataUtils.MultiplyBigInteger(temp_CostPrice, new BigInteger((int)GameDataUtils._worldBallDatas[indexItemID].CostFactor));
            }

            GameController._instance.OpenUILevelUpgrade(indexItemID, tempWorth, temp_SellPrice, temp_CostPrice);
        }
    }

    /// <summary>
    /// 免费升级产品
    /// </summary>
    /// <param name="indexItemID"></param>
    public void FreetoUpgradeBall10Time(int indexItemID, BigInteger SellPrice, BigInteger CostPrice, int type)
    {
        // Type 1 takes 10 diamonds from the balance; this method does not check that balance.
        if (type.Equals(1))
        {
            GameDataUtils._currentDiamond -= 10;
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
        }
        OptionData t_data = GameDataUtils._ballOptionData[indexItemID];
        CurrentBallData t_c = GameDataUtils._currentBallDatas[indexItemID];

        // The passed prices replace the stored ones directly, without being recomputed.
        t_c.WorthBase = SellPrice;
        t_c.CostBase = CostPrice;

        t_data._mlebelBtntext = CostPrice;
        t_data._mlebelPrice = SellPrice;

        // Every threshold in the range from above the current level up to ten levels ahead earns a
        // star, so one call can award more than one. For example, at level 45 with a threshold of
        // 50, 45 < 50 and 55 >= 50, so that star is granted.
        for (int i = 0; i < GameDataUtils._LevelPromis.Length; i++)
        {
            if (t_data._mPromotionLevel < GameDataUtils._LevelPromis[i] && t_data._mPromotionLevel + 10 >= GameDataUtils._LevelPromis[i])
            {
                string t_star = "Car" + (indexItemID + 1) + "_" + (i + 1);
                SDKSupervisorDemo.GADesignEvent("Car" + (t_c._indexID + 1) + "_Star",  (i + 1).ToString());
                t_c._mspriteBig = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, t_star);
                t_c._msprite0 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, t_star + "_Detail1");
                t_c._msprite1 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, t_star + "_Detail2");
                t_c._msprite2 = PPTextureManage.getInstance().LoadAtlasSprite(strTexGroup, t_star + "_Detail3");
                GameDataUtils._totalStarCount++;
                AddStarBuff();
            }
        }
        // Added after the threshold scan so the scan uses the level from before the upgrade.
        t_data._mPromotionLevel += 10;

        GameDataUtils._ballOptionData[indexItemID] = t_data;
        GameDataUtils._currentBallDatas[indexItemID] = t_c;
        UpBallSellPrice(_poolManager.CurrentBallsInWorld0, indexItemID, t_c);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld1, indexItemID, t_c);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld2, indexItemID, t_c);
        UnLockProduction();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTopStarCount");
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney");
    }

    /// <summary>
    /// 更新产品卖出价格
    /// </summary>
    /// <param name="ballist"></param>
    /// <param name="indexItemID"></param>
    /// <param name="newData"></param>
    private void UpBallSellPrice(List<ProductsBall> ballist, int indexItemID, CurrentBallData newData)
    {
        // Only balls whose _mIndexID matches the product are refreshed, taking the new data and
        // sprites.
        for (int i = 0; i < ballist.Count; i++)
        {
            ProductsBall t_p = ballist[i];
            if (t_p._mIndexID.Equals(indexItemID))
            {
                t_p.SetDataAndSpriteSm(newData, false);
            }
        }
    }

    /// <summary>
    /// Reapplies gravity scale on every ball in the list after a Gravity part change.
    /// </summary>
    private void upBallsGravityScale(List<ProductsBall> ballist)
    {
        for (int i = 0; i < ballist.Count; i++)
        {
            ballist[i].SetGravityScale();
        }
    }

    #endregion

    #region Parts部分

    //解锁Parts部件
    private int _maxLevelPartCount = 0;
    /// <summary>
    /// Works like UnLockProduction for parts. It greys unaffordable parts and raises the upgrade
    /// badge if any part is affordable.
    /// </summary>
    public void UnLockParts()
    {
        _maxLevelPartCount = 0;
        UpgradeExclamationEventObj.iShow = false;
        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            OptionData t_o = GameDataUtils._PartsOptionData[i];
            CurrentPartData t_c = GameDataUtils._currentPartDatas[i];
            WorldBallData t_w = GameDataUtils._worldPartsDatas[i];
            // For example, money 500 against cost 400 is affordable, so the badge is switched on.
            if (GameDataUtils._currentMoney >= t_c.CostBase)
            {
                t_o.isNeedGery = false;
                if (!UpgradeExclamationEventObj.iShow)
                    UpgradeExclamationEventObj.iShow = true;
            }
            else
            {
                t_o.isNeedGery = true;
            }

            // A part at or above its world LvMax is marked max and greyed, whatever the money, and
            // is counted.
            if (t_o._mPromotionLevel >= t_w.LvMax)
            {
                t_o.isMAX = true;
                t_o.isNeedGery = true;
                _maxLevelPartCount++;
            }
            GameDataUtils._PartsOptionData[i] = t_o;
        }

        // When every part is maxed the badge is turned off, even if one was affordable earlier in
        // the loop.
        if (_maxLevelPartCount.Equals(GameDataUtils._PartsOptionData.Count))
            UpgradeExclamationEventObj.iShow = false;
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataPatrsScrollItem");
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowUpgradesExclamation", UpgradeExclamationEventObj);

    }

    public void BuyOrUpgrateItemParts(int indexItemID)
    {
        OptionData t_o = GameDataUtils._PartsOptionData[indexItemID];
        CurrentPartData t_c = GameDataUtils._currentPartDatas[indexItemID];

        // Purchases need money at least equal to CostBase; otherwise the method only refreshes and
        // returns.
        if (GameDataUtils._currentMoney - t_c.CostBase < 0)
        {
            UnLockParts();
            return;
        }
        UpgradesLvUp_Num++;

        GameDataUtils._currentMoney -= t_c.CostBase;

        // The next cost is the current cost scaled by the world CostFactor, truncated to int.
        BigInteger tempCost = GameDataUtils.MultiplyBigInteger(t_c.CostBase, new BigInteger((int)GameDataUtils._worldPartsDatas[indexItemID].CostFactor));
        float tempData = 0;
        // The display value grows by TextInter on each purchase, separately from the actual part
        // value.
        float tempLebelData = t_c._mlebelData + GameDataUtils._worldPartsDatas[indexItemID].TextInter;

        // OutputEfficiency closes a fraction (1/3.5) of the gap to DataMax on each purchase. For
        // example, 3 with DataMax 1 becomes 3 - 2/3.5 ≈ 2.43, and then about 2.02, so the steps
        // shrink as the value nears DataMax.
        if (t_c._StrID.Equals("OutputEfficiency"))
        {
            tempData = t_c._mPartData - (t_c._mPartData - GameDataUtils._worldPartsDatas[indexItemID].DataMax) / 3.5f;
        }
        else
        {
            // Other parts change by a fixed Inter step each purchase.
            tempData = t_c._mPartData + GameDataUtils._worldPartsDatas[indexItemID].Inter;
        }

        t_o._mPromotionLevel++;
        t_o._mlebelBtntext = tempCost;
        t_o._mPartData = tempData;
        t_o._mlebelData = tempLebelData;

        t_c.CostBase = tempCost;
        t_c._mPartData = tempData;
        t_c._mlebelData = tempLebelData;

        // Both records are stored before UpdatePartsData pushes the value into the scene objects.
        GameDataUtils._PartsOptionData[indexItemID] = t_o;
        GameDataUtils._currentPartDatas[indexItemID] = t_c;

        UpdatePartsData(t_c._StrID, t_c);
        UnLockParts();

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney");
    }

    /// <summary>
    /// 更新部分基本数据 
    /// 产量效率，发射速度，气缸大小，破碎机速度，破碎机尺寸，牙齿数量，牙齿尺寸，重力
    /// </summary>
    /// <param name="partname"></param>
    /// <param name="curr"></param>
    public void UpdatePartsData(string partname, CurrentPartData curr, bool isinit = false)
    {
        // Dispatches on the part's string id; unknown ids do nothing.
        switch (partname)
        {
            case "OutputEfficiency"://产量效率
                // ForbiddenUpdateBuffInfo returns false while a SpOutPut or Firepower SP buff is
                // active. The rate then keeps the buff value, and RecoverRandomSPBuff restores it
                // from _currentPartDatas[0] when the buff ends.
                if (!ForbiddenUpdateBuffInfo()) break;
                GameDataUtils.LoopCreateBallTime = curr._mPartData;
                break;
            case "PressSpeed"://发射速度
                if (!ForbiddenUpdateBuffInfo()) break;

                // Blocked the same way, so the boosted press speed from the SP buff is not
                // overwritten mid-buff.
                _motionClip.Speed = curr._mPartData;
                break;
            case "PressSize"://气缸大小
                // SetingMotionClip is called after the size change so the clip is rebuilt to the
                // new size.
                _motionClip.Size = curr._mPartData;
                _motionClip.SetingMotionClip();
                break;
            case "CrusherSpeed"://破碎机速度
                if (!ForbiddenUpdateBuffInfo()) break;

                // CallSpeedChangeOnly applies only the new speed.
                _dPlateing.Speed = curr._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                if (!isinit)
                {
                    // Relies on list order: the second-to-last entry of _worldPartsDatas gives the
                    // step by which each crusher speed purchase moves the division point.
                    WorldBallData t_w = GameDataUtils._worldPartsDatas[GameDataUtils._worldPartsDatas.Count - 2];
                    float t_partcurr = GameDataUtils.teenthClipPosData._mPartData + t_w.Inter;
                    if(!ForbiddenUpdateBuffInfo())
                    {
						this._dPlateing._DPlateingDivisionPoint = t_partcurr + 0.3f;
                    }else
                    {
						this._dPlateing._DPlateingDivisionPoint = t_partcurr;
                    }
                    // The advanced division point is saved in teenthClipPosData, so the init path
                    // on the next load restores it without stepping again.
                    GameDataUtils.teenthClipPosData._mPartData = t_partcurr;
                }
                else
                {
                    this._dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                }
                break;
            case "CrusherSize"://破碎机尺寸
                _dPlateing.Radio = curr._mPartData;
                _dPlateing.OnSetingDPlateing();
                break;
            case "TeethNumber"://牙齿数量
                // The count is truncated to int, so a stored 5.9 gives 5 teeth.
                _dPlateing.teethNum = (int)curr._mPartData;
                _dPlateing.OnSetingDPlateing();
                break;
            case "TeethSize"://牙齿尺寸
                _dPlateing.teethSize = curr._mPartData;
                _dPlateing.CallSetTriangSizeOnly();
                break;
            case "Gravity"://重力
                // Non-init calls also grow the normal ball radius by the Inter of the last entry
                // of _worldPartsDatas and save it. Init calls only reload the saved radius, so
                // loading never applies the growth twice.
                GameDataUtils.GravityFoce = curr._mPartData;
                if (!isinit)
                {
                    WorldBallData t_w = GameDataUtils._worldPartsDatas[GameDataUtils._worldPartsDatas.Count - 1];
                    GameDataUtils.normalBallRadius += t_w.Inter;
                    GameDataUtils.NormalBallColliderData._mPartData = GameDataUtils.normalBallRadius;
                }
                else
                {
                    GameDataUtils.normalBallRadius = GameDataUtils.NormalBallColliderData._mPartData;
                }
                // All three pools are refreshed so balls already in the scene follow the new
                // gravity.
                upBallsGravityScale(_poolManager.CurrentBallsInWorld0);
                upBallsGravityScale(_poolManager.CurrentBallsInWorld1);
                upBallsGravityScale(_poolManager.CurrentBallsInWorld2);
                break;
        }
    }

    /// <summary>
    /// 载入零件数据
    /// </summary>
    private void loadPartsDataStartGame()
    {
        // Applies every saved part with isinit true, so the division point and ball radius are
        // restored rather than stepped.
        for (int i = 0; i < GameDataUtils._currentPartDatas.Count; i++)
        {
            CurrentPartData t_c = GameDataUtils._currentPartDatas[i];
            UpdatePartsData(t_c._StrID, t_c, true);
        }
    }

    #endregion
    #region New Accelerate

    //Accelerate Buff 部分
    private float btnCount = 0f;
    /// <summary>
    /// 加速按钮被点击
    /// </summary>
    public void AddSpeedBtnClick()
    {
        // While a Lubricant or Firepower SP buff is active, the press already runs at full boost,
        // so clicks are ignored. The click count is raised, and the pending decay and cooldown are
        // cancelled so the boost does not drop during tapping.
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID.Equals("Lubricant") || GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
            {
                return;
            }

        }
        btnCount++;
        _mScheduler.UnSchedule("loopClickCount");
        _mScheduler.UnSchedule("CountTimeToColdDown");
        Boost_Num++;
        // Clicking past _MaxClick clamps the count, switches to yellow, records when top speed
        // began (once per top-speed stretch), and holds it for _MaxKeepTime before the cooldown.
        if (btnCount > GameDataUtils._accelerate._MaxClick)
        {
            btnCount = GameDataUtils._accelerate._MaxClick;
            _dPlateing.SetTeethYellow();
            _motionClip.SetColorYellow();
            if (!isTopSpeed)
            {
                topSpeedTime = TimeHelper.ConvertDateTimeInt(System.DateTime.Now);
                isTopSpeed = true;
            }
            _mScheduler.Schedule(CountTimeToColdDown, GameDataUtils._accelerate._MaxKeepTime, "CountTimeToColdDown");
        }
        else
        {
            // Below the cap, decay starts after _ReduceTime and the boost is applied for the new
            // count. For example, with _MaxClick 10, the 10th click applies ratio 1 here and the
            // 11th click enters the clamp branch.
            _mScheduler.Schedule(loopClickCount, GameDataUtils._accelerate._ReduceTime, "loopClickCount");
            AccelerateAction();
        }
    }

    private void loopClickCount()
    {
        // The boost is applied before the count drops by 2, so each tick shows the previous level.
        // From 5 the ticks apply 5, 3 and 1, and the next drop below zero resets.
        AccelerateAction();
        btnCount -= 2;
        // At zero the time scale, press speed, division point, colours and glow return to their
        // base values from the part data.
        if (btnCount <= 0)
        {
            btnCount = 0;
            Time.timeScale = 1;
            _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
            _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
            _dPlateing.SetTeethAlpha(0);
            _motionClip.SetColorAlpha(0);
            _ballsCollector.OnGlowAlphaChange(0);
        }
        else
        {
            // Further decay ticks come every second until the count reaches zero.
            _mScheduler.Schedule(loopClickCount, 1, "loopClickCount");
        }
    }

    /// <summary>
    /// isTopSpeed stops repeated clamp clicks from restarting the timer; topSpeedTime holds the
    /// start of the current top-speed stretch.
    /// </summary>
    private bool isTopSpeed;
    private long topSpeedTime;

    private void CountTimeToColdDown()
    {
        isTopSpeed = false;
        // Adds the length of the top-speed stretch, as a difference of ConvertDateTimeInt values,
        // to the BoostTime achievement counter.
        GameDataUtils._achievementBuriedPoint._BoostTime += TimeHelper.ConvertDateTimeInt(System.DateTime.Now) - topSpeedTime;
        if (!GameDataUtils.isHasGuidedScore) GameDataUtils.CountTimeToColdDownTime++;
        _dPlateing.SetTeethNormal();
        _motionClip.SetColorNormal();

        // After the hold ends, the colours return to normal and the count starts decaying.
        _mScheduler.Schedule(loopClickCount, GameDataUtils._accelerate._ReduceTime, "loopClickCount");
    }

    private void AccelerateAction()
    {
        // The ratio runs from 0 to 1 across the click range and drives the teeth, clip and glow
        // alpha.
        float boostRatio = btnCount / GameDataUtils._accelerate._MaxClick;
        _dPlateing.SetTeethAlpha(boostRatio);
        _motionClip.SetColorAlpha(boostRatio);

        _ballsCollector.OnGlowAlphaChange(boostRatio);

        // Press speed rises linearly with the ratio. For example, base 2, _PressLimitMultiple 1.5
        // and ratio 0.5 give 2 + 2 × 1.5 × 0.5 = 3.5.
        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData + GameDataUtils._currentPartDatas[1]._mPartData * GameDataUtils._accelerate._PressLimitMultiple * boostRatio;
        // Time scale runs from 1 to 2 with the ratio, which speeds up every time-based motion in
        // the scene.
        Time.timeScale = 1 + boostRatio;
        // When press speed is at promotion level 4 or below, a full count sets the press speed to
        // exactly 6.5 instead of the computed value.
        if(GameDataUtils._PartsOptionData[1]._mPromotionLevel<=4)
        {
            if(btnCount.Equals((float)GameDataUtils._accelerate._MaxClick))
            {
                _motionClip.Speed = 6.5f;
            }

        }
        // Crusher speed is overridden only up to promotion level 17: 0.1 at a full count, and the
        // part value otherwise. Above 17 the boost leaves the crusher speed alone.
        if(GameDataUtils._PartsOptionData[3]._mPromotionLevel<=17)
        {
            if(btnCount.Equals((float)GameDataUtils._accelerate._MaxClick))
            {
                _dPlateing.Speed = 0.1f;
                _dPlateing.CallSpeedChangeOnly();
            }else
            {
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
            }

        }

    }

    #endregion

    #region Special methods

    /// <summary>
    /// 固定时间生成下一个产品
    /// </summary>
    public void RandomInFirst()
    {
        // Starts the special ball moving after the configured StartTime, untagged, so it cannot be
        // cancelled by name.
        _mScheduler.Schedule(() =>
        {
            _projectSpecific.movingBall();
        }, GameDataUtils._randomContent.StartTime);
    }

    /// <summary>
    /// 经过一段时间滚出机器不生成
    /// </summary>
    public void RandomOutSomeTime()
    {
        // Replaces any pending fade under the same tag, then after FadeTime brings the ball back
        // through RandomComeAgain.
        _mScheduler.UnSchedule("RandomOutSomeTime");
        _mScheduler.Schedule(() =>
        {
            RandomComeAgain();
        }, GameDataUtils._randomContent.FadeTime, "RandomOutSomeTime");
    }

    /// <summary>
    /// 经过一段时间滚入机器生成
    /// </summary>
    public void RandomComeAgain()
    {
        // Cancels a pending fade, stops the special ball, and starts it moving again after
        // InterValTime.
        _mScheduler.UnSchedule("RandomOutSomeTime");
        _projectSpecific.StopMovingBall();
        _mScheduler.Schedule(() =>
        {
            _projectSpecific.movingBall();
        }, GameDataUtils._randomContent.InterValTime);
    }

    /// <summary>
    /// 缩短所有时间
    /// </summary>
    public void ReduceAllBuffTime()
    {
        // Offline seconds are taken off the fast-cash cooldown, the level-up cooldown and the
        // timed buffs in slots 0, 2, 3 and 5. Slots 1 and 4 hold permanent stacks and are left
        // alone. Results can go below zero, and the countdown loops treat that as expired.
        if (GameDataUtils.offlineSeconds > 0)
        {
            GameDataUtils.FastCashCD -= GameDataUtils.offlineSeconds;
            var t_Special1_ADS = GameDataUtils._AllBuffsList[0];
            t_Special1_ADS.duration -= GameDataUtils.offlineSeconds;
            GameDataUtils._AllBuffsList[0] = t_Special1_ADS;

            var t_Special2_ADS = GameDataUtils._AllBuffsList[2];
            t_Special2_ADS.duration -= GameDataUtils.offlineSeconds;
            GameDataUtils._AllBuffsList[2] = t_Special2_ADS;

            var t_Special3_SP = GameDataUtils._AllBuffsList[3];
            t_Special3_SP.duration -= GameDataUtils.offlineSeconds;
            GameDataUtils._AllBuffsList[3] = t_Special3_SP;

            var t_TransportTruckADS = GameDataUtils._AllBuffsList[5];
            t_TransportTruckADS.duration -= GameDataUtils.offlineSeconds;
            GameDataUtils._AllBuffsList[5] = t_TransportTruckADS;

            GameDataUtils.levelUpCD -= GameDataUtils.offlineSeconds;

        }
    }
    /// <summary>
    /// Cooldown text with no zero padding and with days dropped: 3725 seconds shows as "1:2:5".
    /// </summary>
    public string timeText;
    public void LoopFastCashCD()
    {
        // Decrements before checking, so each call counts one second and the loop stops once the
        // cooldown reaches zero or below.
        GameDataUtils.FastCashCD--;
        TimeSpan timeSpan = TimeSpan.FromSeconds(GameDataUtils.FastCashCD);
        timeText = timeSpan.Hours + ":" + timeSpan.Minutes + ":" + timeSpan.Seconds;
        if (GameDataUtils.FastCashCD <= 0) return;
        _mScheduler.Schedule(LoopFastCashCD, 1f, string.Empty);
    }

    //检查Buff是否生效
    public string buffDuration;
    /// <summary>
    /// Display strings for the CashX2 countdown (slot 2) and the SP countdown (slot 3).
    /// </summary>
    public string timeTextBuffADS;
    public string timeTextBuffSP;

    /// <summary>
    /// 初始化星星buff
    /// </summary>
    public void AddStarBuff()
    {
        // Each star adds 1 to the permanent multiplier in slot 4 through StackBuff. With three
        // stars earned, slot 4 holds 3 more than its starting Multi.
        var tempItem = new BaseBuff();
        tempItem.Multi = 1;
        tempItem.StrID = ("StarBuff");
        tempItem.isPermanent = true;
        StackBuff(4, tempItem);
    }

    /// <summary>
    /// 添加buff buff类型
    /// </summary>
    /// <param name="Type"></param>
    public void AddDefineBuff(string Type)
    {
        // The buff type selects the slot. 4Multi and 8Multi replace slot 0. CashX2 extends slot 2.
        // The Boost and larger Cash types stack permanently into slot 1. SP types replace slot 3.
        // The three if-chains are independent, and each type matches at most one branch.
        var tempItem = new BaseBuff();
        tempItem.isPermanent = false;
        tempItem.StrID = Type;
        if (Type.Equals("4Multi"))//Buff
        {
            tempItem.Multi = 4;
            tempItem.duration = (int)GameDataUtils._randomContent.MultiTime_4;
            GameDataUtils._AllBuffsList[0] = tempItem;
        }
        else if (Type.Equals("8Multi"))//Buff
        {
            tempItem.Multi = 8;
            tempItem.duration = (int)GameDataUtils._randomContent.MultiTime_8;
            GameDataUtils._AllBuffsList[0] = tempItem;
        }
        if (Type.Equals("CashX2"))//AD Buff
        {
            int t_mTime = 0;
            // The CashX2 level picks a row of _dashboardData for duration and multiple; level 4
            // and above reuse row 4.
            if (GameDataUtils._AllBuffsList[2].mlevel.Equals(0))
            {
                t_mTime = GameDataUtils._dashboardData[0].Duration;
                tempItem.Multi = (int)GameDataUtils._dashboardData[0].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(1))
            {
                t_mTime = GameDataUtils._dashboardData[1].Duration;
                tempItem.Multi = (int)GameDataUtils._dashboardData[1].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(2))
            {
                t_mTime = GameDataUtils._dashboardData[2].Duration;
                tempItem.Multi = (int)GameDataUtils._dashboardData[2].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(3))
            {
                t_mTime = GameDataUtils._dashboardData[3].Duration;
                tempItem.Multi = (int)GameDataUtils._dashboardData[3].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(4))
            {
                t_mTime = GameDataUtils._dashboardData[4].Duration;
                tempItem.Multi = (int)GameDataUtils._dashboardData[4].Multiple;
            }
            else
            {
                t_mTime = GameDataUtils._dashboardData[4].Duration;
                tempItem.Multi = (int)GameDataUtils._dashboardData[4].Multiple;
            }

            // New time is added to what remains. For example, 30 seconds left plus a row duration
            // of 600 gives 630.
            tempItem.duration = t_mTime + GameDataUtils._AllBuffsList[2].duration;
            // The level is capped at 4; below that the previous level plus one is added to the new
            // buff's level.
            if (GameDataUtils._AllBuffsList[2].mlevel >= 4)
            {
                tempItem.mlevel = 4;
            }
            else
            {
                tempItem.mlevel += GameDataUtils._AllBuffsList[2].mlevel + 1;
            }

            GameDataUtils._AllBuffsList[2] = tempItem;
        }
        else if (Type.Equals("BoostX2"))//AD buff
        {
            tempItem.Multi = 2;
            tempItem.isPermanent = true;
            // StackBuff adds the slot's existing multiplier, so BoostX3 on a slot holding 2 gives
            // 5.
            StackBuff(1, tempItem);
        }
        else if (Type.Equals("BoostX3"))//AD buff
        {
            tempItem.Multi = 3;
            tempItem.isPermanent = true;
            StackBuff(1, tempItem);
        }
        else if (Type.Equals("BoostX4"))//AD buff
        {
            tempItem.Multi = 4;
            tempItem.isPermanent = true;
            StackBuff(1, tempItem);
        }
        else if (Type.Equals("CashX4"))//AD buff
        {
            tempItem.Multi = 4;
            tempItem.isPermanent = true;
            StackBuff(1, tempItem);
        }
        else if (Type.Equals("CashX8"))//AD buff
        {
            tempItem.Multi = 8;
            tempItem.isPermanent = true;
            StackBuff(1, tempItem);
        }
        else if (Type.Equals("CashX16"))//AD buff
        {
            tempItem.Multi = 16;
            tempItem.isPermanent = true;
            StackBuff(1, tempItem);
        }

        if (Type.Equals("SpOutPut"))//SP buff
        {
            tempItem.duration = GameDataUtils._randomContentSP.SpOutPutTime;
            GameDataUtils._AllBuffsList[3] = tempItem;
        }
        else if (Type.Equals("Lubricant"))
        {
            tempItem.duration = GameDataUtils._randomContentSP.LubricantTime;
            GameDataUtils._AllBuffsList[3] = tempItem;
        }
        else if (Type.Equals("Firepower"))
        {
            tempItem.duration = GameDataUtils._randomContentSP.FirepowerTime;
            GameDataUtils._AllBuffsList[3] = tempItem;
        }
        else if (Type.Equals("RareMetals"))//SP buff
        {
            tempItem.duration = GameDataUtils._randomContentSP.RareMetalsTime;
            GameDataUtils._AllBuffsList[3] = tempItem;
        }

        // The countdowns restart so a buff that was idle starts ticking at once.
        LoopCheckBuffState();
        LoopCheckBuffState2();
        LoopCheckBuffState3();
    }

    private void StackBuff(int buffindex, BaseBuff buff)
    {
        // The new buff takes the sum of both multipliers and replaces the old entry.
        buff.Multi += GameDataUtils._AllBuffsList[buffindex].Multi;
        GameDataUtils._AllBuffsList[buffindex] = buff;
    }
    /// <summary>
    /// 展示广告buff状态
    /// </summary>
    private void LoopCheckBuffState()
    {
        // Counts slot 0 down by one per second. On expiry it is replaced with a fresh BaseBuff and
        // the loop stops. Its text shows only minutes and seconds, so 3725 seconds shows as "2:5".
        var tempItem = GameDataUtils._AllBuffsList[0];
        tempItem.duration -= 1;
        if (tempItem.duration <= 0)
        {
            GameDataUtils._AllBuffsList[0] = new BaseBuff();
            return;
        }

        var t_timespan = TimeSpan.FromSeconds(tempItem.duration);
        buffDuration = t_timespan.Minutes + ":" + t_timespan.Seconds;
        GameDataUtils._AllBuffsList[0] = tempItem;
        _mScheduler.Schedule(LoopCheckBuffState, 1, "LoopCheckBuffState");
    }
    private void LoopCheckBuffState2()
    {
        // Same countdown for CashX2, but its text adds Days × 24 to Hours, so 90000 seconds shows
        // as "25:0:0".
        var tempItem = GameDataUtils._AllBuffsList[2];
        tempItem.duration -= 1;
        if (tempItem.duration <= 0)
        {
            GameDataUtils._AllBuffsList[2] = new BaseBuff();
            return;
        }

        var t_timespan = TimeSpan.FromSeconds(tempItem.duration);
        timeTextBuffADS = t_timespan.Days * 24 + t_timespan.Hours + ":" + t_timespan.Minutes + ":" + t_timespan.Seconds;
        GameDataUtils._AllBuffsList[2] = tempItem;
        _mScheduler.Schedule(LoopCheckBuffState2, 1, "LoopCheckBuffState2");
    }
    private void LoopCheckBuffState3()
    {
        // RecoverRandomSPBuff must run before the slot is cleared, because it reads the expiring
        // buff's StrID to know what to undo.
        var tempItem = GameDataUtils._AllBuffsList[3];
        tempItem.duration -= 1;
        if (tempItem.duration <= 0)
        {
            RecoverRandomSPBuff();
            GameDataUtils._AllBuffsList[3] = new BaseBuff();
            return;
        }
        timeTextBuffSP = tempItem.duration + string.Empty;
        GameDataUtils._AllBuffsList[3] = tempItem;
        _mScheduler.Schedule(LoopCheckBuffState3, 1, "LoopCheckBuffState3");
    }

    public void DispatchBuff()
    {
        // Public entry that reapplies the current SP buff effect; Start calls it after part data
        // is loaded.
        ActualizeRandomSPBuff();
    }

    /// <summary>
    /// 启用随机SP buff效果
    /// </summary>
    private void ActualizeRandomSPBuff()
    {
        // Applies effects only while slot 3 has time left. RareMetals has no case here, so it
        // changes nothing in this method.
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            switch (GameDataUtils._AllBuffsList[3].StrID)
            {
                case "SpOutPut":
                    GameDataUtils.LoopCreateBallTime = GameDataUtils._randomContentSP.SpOutPutData;
                    break;
                case "Lubricant":
                    // Lubricant cancels the click boost loops and fixes the scene at full boost
                    // for the buff's length: division point raised by 0.3, crusher speed 0.1, time
                    // scale 2, full glow and yellow colours.
                    _mScheduler.UnSchedule("loopClickCount");
                    _mScheduler.UnSchedule("CountTimeToColdDown");
                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + 0.3f;
                    // The press speed follows the same rule as a full click boost: 6.5 at press
                    // level 4 or below, otherwise base × (1 + _PressLimitMultiple).
                    if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)
                    {
                        _motionClip.Speed = 6.5f;
                    }
                    else
                    {
                        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData + GameDataUtils._currentPartDatas[1]._mPartData * GameDataUtils._accelerate._PressLimitMultiple;
                    }
                    _dPlateing.Speed = 0.1f;
                    Time.timeScale = 2;
                    _dPlateing.CallSpeedChangeOnly();
                    _dPlateing.SetTeethAlpha(1);
                    _motionClip.SetColorAlpha(1);
                    _ballsCollector.OnGlowAlphaChange(1);
                    _dPlateing.SetTeethYellow();
                    _motionClip.SetColorYellow();
                    break;
                case "Firepower":
                    _mScheduler.UnSchedule("loopClickCount");
                    _mScheduler.UnSchedule("CountTimeToColdDown");
                    // Firepower also spawns at a fifth of the part's interval, floored at 0.5. A
                    // base of 2 gives 0.4, raised to 0.5; a base of 5 gives 1.0.
                    GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData * 0.2f;
                    if (GameDataUtils.LoopCreateBallTime < 0.5f)
                    {
                        GameDataUtils.LoopCreateBallTime = 0.5f;
                    }
                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + 0.3f;
                    if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)
                    {
                        _motionClip.Speed = 6.5f;
                    }
                    else
                    {
                        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData + GameDataUtils._currentPartDatas[1]._mPartData * GameDataUtils._accelerate._PressLimitMultiple;
                    }
                    _dPlateing.Speed = 0.1f;
                    Time.timeScale = 2;
                    _dPlateing.CallSpeedChangeOnly();
                    _dPlateing.SetTeethAlpha(1);
                    _motionClip.SetColorAlpha(1);
                    _ballsCollector.OnGlowAlphaChange(1);
                    _dPlateing.SetTeethYellow();
                    _motionClip.SetColorYellow();
                    break;
            }
        }
    }

    /// <summary>
    /// 恢复随机SP buff前的状态
    /// </summary>
    private void RecoverRandomSPBuff()
    {
        // Restores values from the part data for the buff that is ending, and resets the click
        // count and time scale so no leftover boost stays.
        switch (GameDataUtils._AllBuffsList[3].StrID)
        {
            case "SpOutPut":
                GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData;
                break;
            case "Lubricant":
                _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                _dPlateing.SetTeethNormal();
                _motionClip.SetColorNormal();
                _dPlateing.SetTeethAlpha(0);
                _motionClip.SetColorAlpha(0);
                _ballsCollector.OnGlowAlphaChange(0);
                btnCount = 0;
                Time.timeScale = 1;
                break;
            case "Firepower":
                GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData;
                _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                _dPlateing.SetTeethNormal();
                _motionClip.SetColorNormal();
                _dPlateing.SetTeethAlpha(0);
                _motionClip.SetColorAlpha(0);
                _ballsCollector.OnGlowAlphaChange(0);
                btnCount = 0;
                Time.timeScale = 1;
                break;
        }
    }

    /// <summary>
    /// SP buff生效时禁止更新对应数据
    /// </summary>
    public bool ForbiddenUpdateBuffInfo()
    {
        // Returns false while SpOutPut or Firepower is active. UpdatePartsData then skips the
        // rate, press speed and crusher speed changes those buffs override. Otherwise it returns
        // true.
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID.Equals("SpOutPut") || GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
            {
                return false;
            }
        }
        return true;
    }

    private void PlayerRandomBuffAnimator(int outPutIndex)
    {
        // Does nothing when no animators are set. A null StrID, as after a slot reset, plays the
        // default clip. The alternate clip plays whenever the slot's StrID is SpOutPut or
        // Firepower.
        if (_projectOutPosList.outSpriteAnimator.Length > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID != null)
            {
                if (GameDataUtils._AllBuffsList[3].StrID.Equals("SpOutPut") || GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
                {
                    _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001_1", 0, 0f);
                }
                else
                {
                    _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001", 0, 0f);
                }
            }
            else
            {
                _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001", 0, 0f);
            }
        }
    }

    public void PlayUpgradeAnimation(Sprite carSprite, int starIndex)
    {
        // Fills the shared event object and broadcasts it for the upgrade animation listeners.
        animationEvent.carAnimationSprite = carSprite;
        animationEvent.starAniamtionIndex = starIndex;
        CEventMonitor<CEventObj>.DisPatchEvent("ShowUpgradeAnimation", animationEvent);
    }

    //   处理广告礼物
    /// <summary>
    /// 礼物倒计时
    /// </summary>
    public string gameGiftTime;
    /// <summary>
    /// Fraction of the day left, for the progress bar: 1 at midnight, 0 at 23:59:59, and about 0.5
    /// at noon, since 43200/86399 is just over one half.
    /// </summary>
    public float gameGiftTimeValue;
    private void LoopGameGiftTime()
    {
        int temp_hour = System.DateTime.Now.Hour;
        int temp_minute = System.DateTime.Now.Minute;
        int temp_second = System.DateTime.Now.Second;

        // Seconds since local midnight. For example, 13:45:20 gives 49520.
        int sumTime = temp_hour * 3600 + temp_minute * 60 + temp_second;

        this.gameGiftTimeValue = 1 - (sumTime / 86399f); //剩余时间的滚动条

        // Time left until midnight with no zero padding: at 13:45:20 it reads "10:14:39".
        gameGiftTime = (23 - temp_hour) + ":" + (59 - temp_minute) + ":" + (59 - temp_second);
        string t_sdatetime = System.DateTime.Now.ToString("yyyyMMdd");
        // A change of calendar date, compared as a yyyyMMdd string, moves to the next gift. An
        // empty saved date starts at gift 0; otherwise the id cycles 0, 1, 2, 0.
        if (GameDataUtils.giftDateTime != t_sdatetime)
        {
            if (GameDataUtils.giftDateTime == string.Empty)
            {
                GameDataUtils.giftID = 0;
            }
            else
            {
                GameDataUtils.giftID++;
                GameDataUtils.giftID = GameDataUtils.giftID % 3;
            }

            GameDataUtils.giftDateTime = t_sdatetime;
            GameDataUtils.hasGoneGift = false;
            GameAnalyticsRecord("Appear");
            CEventMonitor<CEventObj>.DisPatchEvent("UpdateGiftItemInfo");
        }

        // Sent every second so the gift UI can refresh its countdown.
        CEventMonitor<CEventObj>.DisPatchEvent("GameGiftState");
        _mScheduler.Schedule(LoopGameGiftTime, 1, "LoopGameGiftTime");
    }

    /// <summary>
    /// 自动升级相关
    /// </summary>
    public void LoopLevelUpCD()
    {
        // Counts down once per second. On reaching zero it asks listeners to judge the level-up
        // offer and stops; nothing here restarts it.
        GameDataUtils.levelUpCD--;
        if (GameDataUtils.levelUpCD <= 0)
        {
            CEventMonitor<CEventObj>.DisPatchEvent("JudgeADSLevelUpExp");
            return;
        }
        _mScheduler.Schedule(LoopLevelUpCD, 1, "LoopLevelUpCD");
    }
    /// <summary>
    /// Controls whether LoopJugdeHasADS keeps running.
    /// </summary>
    public bool enoughExp;
    /// <summary>
    /// 检查是否有广告
    /// </summary>
    public void LoopJugdeHasADS()
    {
        // The flag is checked again after the UpdateADSButtonState dispatch, so if it is false by
        // then the loop ends without showing a button.
        if (enoughExp)
        {
            CEventMonitor<CEventObj>.DisPatchEvent("UpdateADSButtonState");
            if (!enoughExp) return;
            // Shows the level-up button when a video ad is ready; otherwise the show-or-hide event
            // is sent. The check repeats each second while the flag holds.
            if (SDKSupervisorDemo._ins.HasVideoADS)
            {
                CEventMonitor<CEventObj>.DisPatchEvent("ShowADSLevelUpBtn");
            }
            else
            {
                CEventMonitor<CEventObj>.DisPatchEvent("ShowOrHideADSLevelUpButton");
            }


            _mScheduler.Schedule(LoopJugdeHasADS, 1, "LoopJugdeHasADS");           
        }
    }

    public void GameAnalyticsRecord(string Str)
    {
        // Maps the gift id to an event prefix. Ids other than 0, 1 and 2 send nothing.
        switch (GameDataUtils.giftID)
        {
            case 0:
				SDKSupervisorDemo.GADesignEvent("Gift600_"+Str );
                break;
            case 1:
				SDKSupervisorDemo.GADesignEvent("Gift300_"+Str);
                break;
            case 2:
				SDKSupervisorDemo.GADesignEvent("Gift1500_"+Str );
                break;
        }
    }
    #endregion

    #region 随机运球+自定义体力+自定义运送小车
    /// <summary>
    /// Seconds counted outside guidance; serialized, so the current value is visible in the
    /// inspector.
    /// </summary>
    [SerializeField]
    private float _currentEventSPApper = 0f; //计时器
    /// <summary>
    /// Each offer pushes the next threshold further out by StartTimeMult.
    /// </summary>
    private int appearCount = 0;//记录次数生成的次数
    private void LoopRandomEventSPApper()
    {
        if (!GameDataUtils.IsinGuidance)
        {
            // An offer becomes due when the counter reaches StartTime + StartTimeMult ×
            // appearCount and no SP buff is running. For example, with 60 and 30 the checks fall
            // due at 60, 90, 120 and so on.
            if (_currentEventSPApper >= GameDataUtils._randomContentSP.StartTime + GameDataUtils._randomContentSP.StartTimeMult * appearCount && GameDataUtils._AllBuffsList[3].duration <= 0)
            {
                if (SDKSupervisorDemo._ins.HasVideoADS)
                {
                    CEventMonitor<CEventObj>.DisPatchEvent("AppearSpBUff");
                }
                // The count goes up even when no video ad was available, so a missed offer is
                // skipped rather than retried.
                appearCount++;
            }

            _currentEventSPApper += 1;
        }
        // Keeps ticking during guidance, but the counter does not advance then.
        _mScheduler.Schedule(LoopRandomEventSPApper, 1, "LoopRandomEventSPApper");
    }
    public string truckDuration;
    /// <summary>
    /// Set when the truck countdown ends after at least one award.
    /// </summary>
    public bool isGainTruck;
    public void BeginTransportTruckAward()
    {
        // A new countdown is started only when none is running; an active one is not extended.
        // mlevel counts awards either way.
        if (GameDataUtils._AllBuffsList[5].duration <= 0)
        {
            GameDataUtils._AllBuffsList[5].duration = 28800;
        }
        GameDataUtils._AllBuffsList[5].mlevel += 1;

        CEventMonitor<CEventObj>.DisPatchEvent("TheInfoOfTruck");
        LoopTruckPanel();
    }


    private void LoopTruckPanel()
    {
        // Counts slot 5 down once per second. On expiry it shows zeros, marks the truck as gained
        // if any award was recorded, and stops.
        var tempItem = GameDataUtils._AllBuffsList[5];
        tempItem.duration -= 1;
        if (tempItem.duration <= 0)
        {
            truckDuration = "00:00:00";
            if (GameDataUtils._AllBuffsList[5].mlevel > 0)
                isGainTruck = true;
            CEventMonitor<CEventObj>.DisPatchEvent("TheInfoOfTruck");

            return;
        }

        // Hours exclude days, so durations of a day or more wrap in this text.
        var t_TransportTruck = TimeSpan.FromSeconds(tempItem.duration);
        truckDuration = t_TransportTruck.Hours + ":" + t_TransportTruck.Minutes + ":" + t_TransportTruck.Seconds;
        GameDataUtils._AllBuffsList[5] = tempItem;
        _mScheduler.Schedule(LoopTruckPanel, 1, "LoopTruckPanel");

    }

    #endregion

    #region Achievement

    /// <summary>
    /// Total gems claimable right now, rebuilt by CheckAchievementState every second and used by
    /// SendGemWhenADSSuccess.
    /// </summary>
    public int _totalAchievementGems;
    public void LoopCheckAchievementState()
    {
        // Re-evaluated every second so badges and totals follow progress counters that other code
        // updates.
        CheckAchievementState();
        _mScheduler.Schedule(LoopCheckAchievementState, 1, "LoopCheckAchievementState");
    }

    /// <summary>
    /// 检测成就的状态
    /// </summary>
    public void CheckAchievementState()
    {
        // Achievement lists run in parallel by index, and world data is looked up by the option's
        // _StrID.
        AchievemrntEventObj.iShow = false;
        _totalAchievementGems = 0;
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            CurrentAchievementData t_c = GameDataUtils._currentAchievementsDatas[i];
            AchievementOptionData t_o = GameDataUtils._achievementsData[i];
            WorldAchievementsData t_w = GameDataUtils._worldAchievementsDatas[t_o._StrID];

            // An achievement is maxed once its level reaches the last reward index. With five
            // rewards, that is level 4.
            if (t_c._mLevel >= t_w.ReworldNum.Length - 1)
            {
                t_o.isMAX = true;
            }
            else
            {
                // Only achievements that are not maxed add to the claimable gem total.
                caculateTotalAchievement(t_w, t_c);
            }
            // canGather is rebuilt from scratch, then set when progress meets the current target;
            // any such entry also raises the badge.
            t_o.canGather = false;

            switch (t_c._StrID)
            {
                case "Curshed"://踩碎球的累加数量
                    if (GameDataUtils._achievementBuriedPoint._CurshedNum >= t_c._targetNum)
                    {
                        t_o.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }
                    break;
                case "TapAndBreak"://点击破坏加速的累加数量
                    if (GameDataUtils._achievementBuriedPoint._TapAndBreak >= t_c._targetNum)
                    {
                        t_o.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }
                    break;
                case "GatherIncome"://成就总收益
                    if (GameDataUtils._achievementBuriedPoint._GatherIncome >= t_c._targetNum)
                    {
                        t_o.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }
                    break;
                case "LifeTimeCash"://相对历史收获金额的积累
                    // LifeTimeCash compares against the target times 1000. A target of 5 needs
                    // 5000.
                    if (GameDataUtils._achievementBuriedPoint._LifeTimeCash >= t_c._targetNum * 1000)
                    {
                        t_o.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }
                    break;
                case "TimeInApp"://相对游戏运营时长积累
                    if (GameDataUtils._achievementBuriedPoint._TimeInApp >= t_c._targetNum)
                    {
                        t_o.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }
                    break;
                case "BoostTime"://相对玩家乘1000的总计时长积累
                    if (GameDataUtils._achievementBuriedPoint._BoostTime >= t_c._targetNum)
                    {
                        t_o.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }
                    break;

            }
            GameDataUtils._achievementsData[i] = t_o;

        }
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowAchievementTips", AchievemrntEventObj);
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTotalDiamondText");
    }

    private void caculateTotalAchievement(WorldAchievementsData _WorldData, CurrentAchievementData _currentData)
    {
        // Adds the reward for the current level when progress meets the target, with the same
        // per-type comparisons as CheckAchievementState.
        switch (_currentData._StrID)
        {
            case "Curshed"://踩碎球的累加数量
                if (GameDataUtils._achievementBuriedPoint._CurshedNum >= _currentData._targetNum)
                {
                    _totalAchievementGems += _WorldData.ReworldNum[_currentData._mLevel];
                }
                break;
            case "TapAndBreak"://点击破坏加速的累加数量
                if (GameDataUtils._achievementBuriedPoint._TapAndBreak >= _currentData._targetNum)
                {
                    _totalAchievementGems += _WorldData.ReworldNum[_currentData._mLevel];
                }
                break;
            case "GatherIncome"://成就总收益
                if (GameDataUtils._achievementBuriedPoint._GatherIncome >= _currentData._targetNum)
                {
                    _totalAchievementGems += _WorldData.ReworldNum[_currentData._mLevel];
                }
                break;
            case "LifeTimeCash"://相对历史收获金额的积累
                if (GameDataUtils._achievementBuriedPoint._LifeTimeCash >= _currentData._targetNum * 1000)
                {
                    _totalAchievementGems += _WorldData.ReworldNum[_currentData._mLevel];
                }
                break;
            case "TimeInApp"://相对游戏运营时长积累
                if (GameDataUtils._achievementBuriedPoint._TimeInApp >= _currentData._targetNum)
                {
                    _totalAchievementGems += _WorldData.ReworldNum[_currentData._mLevel];
                }
                break;
            case "BoostTime"://相对玩家乘1000的总计时长积累
                if (GameDataUtils._achievementBuriedPoint._BoostTime >= _currentData._targetNum)
                {
                    _totalAchievementGems += _WorldData.ReworldNum[_currentData._mLevel];
                }
                break;
        }
    }

    /// <summary>
    /// 一键领取两倍奖励
    /// </summary>
    public void SendGemWhenADSSuccess()
    {
        // Advances by one level every achievement that is not maxed and has met its target, and
        // sets its next reward and target.
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            CurrentAchievementData t_c = GameDataUtils._currentAchievementsDatas[i];
            AchievementOptionData t_o = GameDataUtils._achievementsData[i];
            BigInteger progress = 0;
            switch (t_c._StrID)
            {
                case "Curshed":
                    progress = GameDataUtils._achievementBuriedPoint._CurshedNum;
                    break;
                case "TapAndBreak":
                    progress = GameDataUtils._achievementBuriedPoint._TapAndBreak;
                    break;
                case "GatherIncome":
                    progress = GameDataUtils._achievementBuriedPoint._GatherIncome;
                    break;
                case "LifeTimeCash":
                    progress = GameDataUtils._achievementBuriedPoint._LifeTimeCash;
                    break;
                case "TimeInApp":
                    progress = GameDataUtils._achievementBuriedPoint._TimeInApp;
                    break;
                case "BoostTime":
                    progress = GameDataUtils._achievementBuriedPoint._BoostTime;
                    break;
            }
            if (!t_o.isMAX && progress >= t_c._targetNum)
            {
                t_c._mLevel += 1;
                WorldAchievementsData t_w = GameDataUtils._worldAchievementsDatas[t_c._StrID];
                // From the last level on, the final reward and target entries are used. Target
                // strings are parsed as base-10 BigIntegers.
                if (t_c._mLevel >= t_w.ReworldNum.Length - 1)
                {
                    t_o.isMAX = true;
                    t_c._reworldNum = t_w.ReworldNum[t_w.ReworldNum.Length - 1];
                    t_c._targetNum = new BigInteger(t_w.TargetNum[t_w.TargetNum.Length - 1], 10);
                }
                else
                {
                    t_c._reworldNum = t_w.ReworldNum[t_c._mLevel];
                    t_c._targetNum = new BigInteger(t_w.TargetNum[t_c._mLevel], 10);
                }
                t_o._reworldNum = t_c._reworldNum;
                t_o._targetNum = t_c._targetNum + string.Empty;

                t_o.canGather = false;
                GameDataUtils._currentAchievementsDatas[i] = t_c;
                GameDataUtils._achievementsData[i] = t_o;
            }
        }

        // Pays out double the total from the last CheckAchievementState, which was computed at the
        // old levels. For example, claimable rewards of 10 and 20 give 60 diamonds. The total is
        // then cleared until the next check.
        _totalAchievementGems *= 2;
        GameDataUtils._currentDiamond += _totalAchievementGems;

        _totalAchievementGems = 0;
        AchievemrntEventObj.GatherTypeAnim = 1;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", AchievemrntEventObj);
        // Rechecks at once so the badge and totals reflect the new levels before the UI refresh
        // events.
        GameController._instance._mapRoot.CheckAchievementState();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem");
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTotalDiamondText");
    }

    public void AddDiamond(int Money, string ItemStrID)
    {
        // Advances every achievement with the given id by one level whether or not its target was
        // met, and rebuilds canGather against the new target.
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            CurrentAchievementData t_c = GameDataUtils._currentAchievementsDatas[i];
            AchievementOptionData t_o = GameDataUtils._achievementsData[i];
            if (t_c._StrID.Equals(ItemStrID))
            {
                t_c._mLevel += 1;
                WorldAchievementsData t_w = GameDataUtils._worldAchievementsDatas[ItemStrID];
                if (t_c._mLevel >= t_w.ReworldNum.Length - 1)
                {
                    t_o.isMAX = true;
                    t_c._reworldNum = t_w.ReworldNum[t_w.ReworldNum.Length - 1];
                    t_c._targetNum = new BigInteger(t_w.TargetNum[t_w.TargetNum.Length - 1], 10);
                }
                else
                {
                    t_c._reworldNum = t_w.ReworldNum[t_c._mLevel];
                    t_c._targetNum = new BigInteger(t_w.TargetNum[t_c._mLevel], 10);
                }
                t_o._reworldNum = t_c._reworldNum;
                t_o._targetNum = t_c._targetNum.ToString();

                t_o.canGather = false;
                switch (t_c._StrID)
                {
                    case "Curshed":
                        if (GameDataUtils._achievementBuriedPoint._CurshedNum >= t_c._targetNum)
                        {
                            t_o.canGather = true;
                        }
                        break;
                    case "TapAndBreak":
                        if (GameDataUtils._achievementBuriedPoint._TapAndBreak >= t_c._targetNum)
                        {
                            t_o.canGather = true;
                        }
                        break;
                    case "GatherIncome":
                        if (GameDataUtils._achievementBuriedPoint._GatherIncome >= t_c._targetNum)
                        {
                            t_o.canGather = true;
                        }
                        break;
                    case "LifeTimeCash":
                        if (GameDataUtils._achievementBuriedPoint._LifeTimeCash >= t_c._targetNum * 1000)
                        {
                            t_o.canGather = true;
                        }
                        break;
                    case "TimeInApp":
                        if (GameDataUtils._achievementBuriedPoint._TimeInApp >= t_c._targetNum)
                        {
                            t_o.canGather = true;
                        }
                        break;
                    case "BoostTime":
                        if (GameDataUtils._achievementBuriedPoint._BoostTime >= t_c._targetNum)
                        {
                            t_o.canGather = true;
                        }
                        break;
                }
                GameDataUtils._currentAchievementsDatas[i] = t_c;
                GameDataUtils._achievementsData[i] = t_o;
            }

        }
        // The amount passed in is added as is.
        GameDataUtils._currentDiamond += Money;

        AchievemrntEventObj.GatherTypeAnim = 1;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", AchievemrntEventObj);
        GameController._instance._mapRoot.CheckAchievementState();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem");
    }
    #endregion

    #region Level

    /// <summary>
    /// 经验足够时升级
    /// </summary>
    public void OnlevelUpState(bool isSpecialADS = false)
    {
        // Outside the special ad path, experience must reach the level maximum and is then reduced
        // by it. The ad path levels up without spending experience. For example, 1000 against 800
        // leaves 200 and raises one level; each call raises at most one.
        if (!isSpecialADS && GameDataUtils._currentExp < GameDataUtils._currentLevelMaxExp)
        {
            return;
        }
        if (!isSpecialADS)
        {
            GameDataUtils._currentExp -= GameDataUtils._currentLevelMaxExp;
        }
        // Runs before the increment, so CaculateLevelUP sees the level being left.
        CaculateLevelUP();
        GameDataUtils._currentLevel++;
        // unitlength is recomputed from the new requirement via getBigIntegerIndex.
        GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp);
        // The first level-up after the guided ball click ends the tutorial, logs it, and closes
        // the current panel.
        if (GameController._instance._mapRoot.guidancethreePoint && GameDataUtils.IsinGuidance)
        {
            SDKSupervisorDemo.GADesignEvent("Guide_Gather2");
            SDKSupervisorDemo._ins.FBDataTrutorial(1);
            GameController._instance._mapRoot.EndOftheGuidance();
            UIBase.PanelManager.instance.CloseCurrentPanel();
        }
    }

    /// <summary>
    /// 离线时升级
    /// </summary>
    public void OnlevelUpStateOffline()
    {
        // Same as OnlevelUpState without the ad path or guidance handling; it raises at most one
        // level per call.
        if (GameDataUtils._currentExp < GameDataUtils._currentLevelMaxExp)
        {
            return;
        }
        GameDataUtils._currentExp -= GameDataUtils._currentLevelMaxExp;
        CaculateLevelUP();
        GameDataUtils._currentLevel++;
        GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp);
    }

    /// <summary>
    /// 计算下一级所需经验
    /// </summary>
    private void CaculateLevelUP()
    {
        // Leaving level 1 sets a fixed starting requirement; every later level scales the previous
        // requirement through MultiplyBigInteger with 1720.
        if (GameDataUtils._currentLevel.Equals(1))
        {
            GameDataUtils._currentLevelMaxExp = new BigInteger("673380", 10);
        }
        else
        {
            GameDataUtils._currentLevelMaxExp = GameDataUtils.MultiplyBigInteger(GameDataUtils._currentLevelMaxExp, 1720);
        }
    }

    #endregion
}
