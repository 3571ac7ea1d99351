using System;
using System.Collections.Generic;
using System.Globalization;
using CommonWorkFlow;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Loads the config tables from Resources and the saved progress from PlayerPrefs into
/// GameDataUtils, and writes progress back on save and on quit.
/// </summary>
public class DBManager : MonoBehaviour
{
    private PPTextureManage pTextureManage;
    private Dictionary<string, string> AchievementsUnitStr = new Dictionary<string, string>();

    /// <summary>
    /// 开始加载资源
    /// </summary>
    public void StartLoading()
    {
        // pTextureManage is set only here, so LoadWorldBallsSprites needs StartLoading to have run
        // first.
        pTextureManage = PPTextureManage.getInstance();
        // Loading only appends to the GameDataUtils lists and never clears them, so running it
        // twice doubles their entries.
        LoadAll();
    }

    /// <summary>
    /// 加载各种资源
    /// </summary>
    private void LoadAll()
    {
        // Order matters here. The language code must be set before LoadlanguageInfor reads its
        // column. The ball and part tables must load before the level and part save data built
        // from them. LoadLevelData must fill _currentBallDatas before the sprites attach to it.
        // LoadOtherUIOptions must fill AchievementsUnitStr before loadAchievementsData looks units
        // up in it.
        ChooseLanguageFirst();
        LoadlanguageInfor();
        LoadBigIntIndex();
        LoadBallData();
        LoadLevelData();
        LoadWorldBallsSprites();
        LoadPartsData();
        LoadPartsUserdData();
        LoadOtherUIOptions();
        // LoadUserData is what sets IsinGuidance from the save. The PlayerPrefsCustom writes in
        // the steps above it see the flag's value from before loading, and the steps after it see
        // the loaded value.
        LoadUserData();
        LoadRandomEvent();
        LoadRandomEventSp();
        loadTimeBuffs();
        loadAchievementsData();
        loadStatisticsData();
        loadGiftsData();           //加载礼盒数据
        
    }

    /// <summary>
    /// 读取工程资源
    /// </summary>
    public static JsonObject DeserializeObjectJsonObject(string Path)
    {
        // Path is relative to a Resources folder and has no file extension.
        TextAsset Text= Resources.Load<TextAsset>(Path);
        if (Text.text == null)
        {
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(Text.text);
    }

    /// <summary>
    /// 返回数据类型为Array
    /// </summary>
    public static JsonArray DeserializeObjectJsonArray(string Path)
    {
        TextAsset Text = Resources.Load<TextAsset>(Path);
        if (Text.text==null)
        {

            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(Text.text);
    }

    /// <summary>
    /// 检查是否存在存档数据
    /// </summary>
    private JsonArray GetSavedArray(string keyword)
    {
        // A missing key reads as an empty string, so both a missing save and an empty one return
        // null, and callers then build defaults.
        if (PlayerPrefs.GetString(keyword) != null&&!PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(keyword));
        }
        return null;
    }


    /// <summary>
    /// 检查是否存在存档数据
    /// </summary>
    private JsonObject GetSavedObject(string keyword)
    {
        if (PlayerPrefs.GetString(keyword) != null && !PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(keyword));
        }
        return null;
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    private void PlayerPrefsCustom(string key, string value)
    {
        // While the guide runs, nothing reaches PlayerPrefs through here, so the default-building
        // branches rebuild their data on the next launch.
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// 第一次启动游戏选择语言
    /// </summary>
    private void ChooseLanguageFirst()
    {
        // A stored language always wins, and the system language is used only when no choice was
        // saved. A key that was never set reads as an empty string.
        if (PlayerPrefs.GetString("mLanguage") != string.Empty && PlayerPrefs.GetString("mLanguage") != null)
        {
            GameDataUtils.CurrentLanguage = PlayerPrefs.GetString("mLanguage");
        }
        else {
            this.ChooseLanguageFirst(Application.systemLanguage);
        }
    }

    /// <summary>
    /// 通过获得系统选择不同语言
    /// </summary>
    public void ChooseLanguageFirst(SystemLanguage _lang)
    {   
        // Any system language not listed falls back to "EN". These codes must match the column
        // names in Configs/Language, because Loadinfor reads each row by this code.
        string CurrentLanguage = "EN";
        switch (_lang) {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                CurrentLanguage = "CN";
                break ;
            case SystemLanguage.English:
                CurrentLanguage = "EN";
                break;
            case SystemLanguage.Japanese:
                CurrentLanguage = "JP";
                break;
            case SystemLanguage.German:
                CurrentLanguage = "DE";
                break;
            case SystemLanguage.Korean:
                CurrentLanguage = "KR";
                break;
            case SystemLanguage.French:
                CurrentLanguage = "FR";
                break;
            case SystemLanguage.Dutch:
                CurrentLanguage = "NED";
                break;
            case SystemLanguage.Arabic:
                CurrentLanguage = "AR";
                break;
            case SystemLanguage.Russian:
                CurrentLanguage = "RU";
                break;
        }
        GameDataUtils.CurrentLanguage = CurrentLanguage;
    }
    /// <summary>
    /// 数据表的加载
    /// </summary>
    public void LoadlanguageInfor()
    {
        JsonObject json = DeserializeObjectJsonObject("Configs/Language");
        LanguageInfor lanG = new LanguageInfor();
        
        // Every section must exist in Configs/Language. Each row maps its "ID" to the text in the
        // CurrentLanguage column.
        lanG.VehicleInfor = Loadinfor(json.GetJsonArray("Vehicle"));//搭档配置表
        lanG.Upgrades = Loadinfor(json.GetJsonArray("Upgrades"));//升级配置表
        lanG.Boosts = Loadinfor(json.GetJsonArray("Boosts"));//增速配置表
        lanG.Shop = Loadinfor(json.GetJsonArray("Shop")); //商店
        lanG.Settings = Loadinfor(json.GetJsonArray("Settings"));//设置
        lanG.Achievements = Loadinfor(json.GetJsonArray("Achievements"));//成就
        lanG.UnitStr = Loadinfor(json.GetJsonArray("unti"));//单位
        
        GameDataUtils._languageInfor = lanG;
        // Storing the code means later launches skip the system-language lookup.
        PlayerPrefs.SetString("mLanguage", GameDataUtils.CurrentLanguage);
    }
    private Dictionary<string, string> Loadinfor(JsonArray jarr) {
        Dictionary<string, string> tem = new Dictionary<string, string>();
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            // On a duplicate ID the first row is kept, and later rows are only logged.
            if (!tem.ContainsKey(jobj.GetString("ID")))
            {
                tem.Add(jobj.GetString("ID"), jobj.GetString(GameDataUtils.CurrentLanguage));
            }
            else
            {
                Debug.LogError("数据表存在相同ID ------- " + jobj.GetString("ID"));
            }
        }
        return tem;
    }

    private void loadStatisticsData()
    {
        JsonArray jarr = DBManager.DeserializeObjectJsonArray("Configs/StatisticsData");
        for(int i = 0; i<jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            StatisticsData statistic = new StatisticsData();
            statistic.KeyName = jobj.GetString("KeyName"); ;
            statistic.KeyValue = jobj.GetString("KeyValue");
            // Type is optional; without it, keyType keeps its default.
            if (jobj.ContainsKey("Type"))
            {
                statistic.keyType = jobj.GetString("Type");
            }
            // On a duplicate KeyName the first entry is kept, and later entries are only logged.
            if (!GameDataUtils.statisticsDatas.ContainsKey(statistic.KeyName))
            {
                GameDataUtils.statisticsDatas.Add(statistic.KeyName ,statistic);
            }
            else
            {
                Debug.LogError("----------------------- 埋点数据错误 存在同名KeyName   "+ statistic.KeyName + " -------------------------");
            }
        }

    }
    /// <summary>
    /// 进入游戏加载用户数据
    /// </summary>
    private void LoadUserData()
    {
        JsonObject jarr = this.GetSavedObject("UserData");
        if (jarr != null)
        {
            // Large counters are stored as base-10 strings and parsed with radix 10, so they keep
            // their full size instead of passing through a JSON number.
            GameDataUtils._currentMoney = new BigInteger(jarr.GetString("_currentMoney"),10);
            GameDataUtils._collectMoney = new BigInteger(jarr.GetString("_collectMoney"), 10);
            // Keys in this group may be missing from a save, and each one then gets a default.
            if (jarr.ContainsKey("_currentExp"))
            {
                GameDataUtils._currentExp = new BigInteger(jarr.GetString("_currentExp"), 10);
            }
            else
            {
                GameDataUtils._currentExp = 0;
            }
            if (jarr.ContainsKey("_currentLevel"))
            {
                GameDataUtils._currentLevel = jarr.GetInt("_currentLevel");
            }
            else
            {
                GameDataUtils._currentLevel = 1;
            }

            if (jarr.ContainsKey("_currentLevelMaxExp"))
            {
                GameDataUtils._currentLevelMaxExp = new BigInteger(jarr.GetString("_currentLevelMaxExp"), 10);
            }
            else
            {
                GameDataUtils._currentLevelMaxExp = new BigInteger("1",10);
            }
            if (jarr.ContainsKey("CountTimeToColdDownTime"))
            {
                GameDataUtils.CountTimeToColdDownTime = jarr.GetInt("CountTimeToColdDownTime");
            }
            else
            {
                GameDataUtils.CountTimeToColdDownTime = 0;
            }
            if (jarr.ContainsKey("randomFreetime"))
            {
                GameDataUtils.randomFreetime = jarr.GetInt("randomFreetime");
            }
            else
            {
                GameDataUtils.randomFreetime = 0;
            }
            if (jarr.ContainsKey("giftID"))
            {
                GameDataUtils.giftID = (int)jarr.GetInt("giftID");
            }
            else
            {
                GameDataUtils.giftID = 0;
            }
            if (jarr.ContainsKey("hasGoneGift"))
            {
                GameDataUtils.hasGoneGift = (bool)jarr.GetBoolean("hasGoneGift");
            }
            else
            {
                GameDataUtils.hasGoneGift = false;
            }
            if (jarr.ContainsKey("giftDateTime"))
            {
                GameDataUtils.giftDateTime = jarr.GetString("giftDateTime");
            }
            else
            {
                GameDataUtils.giftDateTime = string.Empty;

            }
            
            if (jarr.ContainsKey("levelUpCD"))
            {
                GameDataUtils.levelUpCD = jarr.GetInt("levelUpCD");
            }
            else
            {
                GameDataUtils.levelUpCD = 0;
            }
            
            // This is derived from _currentLevelMaxExp, so it must run after that field is set;
            // both branches do this.
            GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp);
            // These keys and jachievement are read without a ContainsKey check, so they get no
            // default when missing, unlike the fields above.
            GameDataUtils._currentDiamond = jarr.GetFloat("_currentDiamond");
            GameDataUtils._totalStarCount = jarr.GetInt("_totalStarCount");
            GameDataUtils.FastCashCD = jarr.GetLong("FastCashCD");
            GameDataUtils.removeAds = jarr.GetBoolean("removeAds");
            GameDataUtils.SpecitalBuy = jarr.GetBoolean("SpecitalBuy");
            // If the key is missing, the flag keeps whatever value it held before this call.
            if (jarr.ContainsKey("IsinGuidance")) {
                GameDataUtils.IsinGuidance = jarr.GetBoolean("IsinGuidance");
            }
            if (jarr.ContainsKey("isHasGuidedScore"))
            {
                GameDataUtils.isHasGuidedScore = jarr.GetBoolean("isHasGuidedScore");
            }
            else {
                GameDataUtils.isHasGuidedScore = false;
            }
            if (jarr.ContainsKey("isGuidedScoreClose"))
            {
                GameDataUtils.isGuidedScoreClose = jarr.GetInt("isGuidedScoreClose");
            }
            else
            {
                GameDataUtils.isGuidedScoreClose = 0;
            }
            JsonObject achievementBuriedPoint = jarr.GetJsonObject("jachievement");
            GameDataUtils._achievementBuriedPoint._CurshedNum = new BigInteger(achievementBuriedPoint.GetString("_CurshedNum"),10);
            GameDataUtils._achievementBuriedPoint._TapAndBreak = new BigInteger(achievementBuriedPoint.GetString("_TapAndBreak"),10);
            GameDataUtils._achievementBuriedPoint._GatherIncome = new BigInteger(achievementBuriedPoint.GetString("_GatherIncome"), 10);
            GameDataUtils._achievementBuriedPoint._LifeTimeCash = new BigInteger(achievementBuriedPoint.GetString("_LifeTimeCash"), 10);
            GameDataUtils._achievementBuriedPoint._TimeInApp = new BigInteger(achievementBuriedPoint.GetString("_TimeInApp"), 10);
            GameDataUtils._achievementBuriedPoint._BoostTime = new BigInteger(achievementBuriedPoint.GetString("_BoostTime"), 10);

        }
        else
        {
            // With no save yet, the player starts with 200000 money at level 1 in guidance. The
            // record is written out at once, so the next launch takes the load branch.
            jarr = new JsonObject();
            GameDataUtils._currentMoney = new BigInteger("200000",10);
            GameDataUtils._currentLevel = 1;
            GameDataUtils._collectMoney = 0;
            GameDataUtils._currentExp = 0;
            GameDataUtils._currentDiamond = 0;
            GameDataUtils._totalStarCount = 0;
            GameDataUtils.IsinGuidance = true;
            GameDataUtils.isHasGuidedScore = false;
            GameDataUtils.CountTimeToColdDownTime = 0;
            GameDataUtils._currentLevelMaxExp = new BigInteger("1",10);//必须加
            GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp);
            GameDataUtils.randomFreetime = 0;
            jarr.Add("_currentMoney", GameDataUtils._currentMoney.ToString());
            jarr.Add("_collectMoney", GameDataUtils._collectMoney.ToString());
            jarr.Add("_currentExp", GameDataUtils._currentExp.ToString());
            jarr.Add("_currentLevel", GameDataUtils._currentLevel);
            jarr.Add("_currentLevelMaxExp", GameDataUtils._currentLevelMaxExp.ToString());
            jarr.Add("_currentDiamond", GameDataUtils._currentDiamond);
            jarr.Add("_totalStarCount", GameDataUtils._totalStarCount);
            jarr.Add("CountTimeToColdDownTime", GameDataUtils.CountTimeToColdDownTime);
            jarr.Add("randomFreetime", GameDataUtils.randomFreetime);
            jarr.Add("FastCashCD", GameDataUtils.FastCashCD);
            jarr.Add("removeAds", false);
            jarr.Add("SpecitalBuy", false);
            jarr.Add("IsinGuidance", true);
            jarr.Add("isHasGuidedScore", false);
            jarr.Add("isGuidedScoreClose", 0);
            GameDataUtils._achievementBuriedPoint._CurshedNum = 0;
            GameDataUtils._achievementBuriedPoint._TapAndBreak = 0;
            GameDataUtils._achievementBuriedPoint._GatherIncome = 0;
            GameDataUtils._achievementBuriedPoint._LifeTimeCash = 0;
            GameDataUtils._achievementBuriedPoint._TimeInApp = 0;
            GameDataUtils._achievementBuriedPoint._BoostTime = 0;
            JsonObject achievementBuriedPoint = new JsonObject();
            achievementBuriedPoint.Add("_CurshedNum", "0");
            achievementBuriedPoint.Add("_TapAndBreak", "0");
            achievementBuriedPoint.Add("_GatherIncome", "0");
            achievementBuriedPoint.Add("_LifeTimeCash", "0");
            achievementBuriedPoint.Add("_TimeInApp", "0");
            achievementBuriedPoint.Add("_BoostTime", "0");
            jarr.Add("jachievement", achievementBuriedPoint);
            // This writes straight to PlayerPrefs rather than through PlayerPrefsCustom, so the
            // default user record is stored even while IsinGuidance is true. The record leaves out
            // giftID, hasGoneGift, giftDateTime and levelUpCD, which the load branch then fills
            // with defaults.
            PlayerPrefs.SetString("UserData", jarr.ToString());
        }
    }

    /// <summary>
    /// 加载车资源数据表
    /// </summary>
    private void LoadBallData()
    {
        JsonArray jarr = DeserializeObjectJsonArray("Configs/WorldBallData");
        for (int i = 0; i < jarr.Count; i++)
        {
            WorldBallData tem = new WorldBallData();
            JsonObject jobj = jarr[i] as JsonObject;
            // Config values are parsed with the invariant culture, so "1.5" reads the same on
            // locales that use a decimal comma. They are then scaled by 1000: "1.5" becomes 1500f,
            // which is later cast to int for getBigInteger.
            tem.CostBase = float.Parse(jobj.GetString("CostBase"), CultureInfo.InvariantCulture) * 1000;
            tem.CostFactor = float.Parse(jobj.GetString("CostFactor"), CultureInfo.InvariantCulture) * 1000;
            tem.WorthBase = float.Parse(jobj.GetString("WorthBase"), CultureInfo.InvariantCulture) * 1000;
            tem.WorthFactor = float.Parse(jobj.GetString("WorthFactor"), CultureInfo.InvariantCulture) * 1000;
            tem.index0 = int.Parse(jobj.GetString("Index0"));
            tem.index1 = int.Parse(jobj.GetString("Index1"));
            GameDataUtils._worldBallDatas.Add(tem);
        }
    }
    /// <summary>
    /// 加载大数单位数据
    /// </summary>
    private void LoadBigIntIndex() {
        JsonArray jarr = DeserializeObjectJsonArray("Configs/BigIntergaeIndex"); ;
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            GameDataUtils.bigNumberUnits.Add(jobj.GetString("company"));
        }
    }
    /// <summary>
    /// 加载关卡数据
    /// </summary>
    private void LoadLevelData()
    {
        JsonArray jarr = GetSavedArray("LevelData");
        if (jarr!=null)
        {
            // The saved array itself becomes LevelArray. Entries are rebuilt from it in saved
            // order, and the count follows the save, not the config table.
            GameDataUtils.LevelArray = jarr;
            JsonArray array = GameDataUtils.LevelArray;
            for (int i = 0; i < array.Count; i++)
            {
                OptionData tem = new OptionData();
                JsonObject item = array[i] as JsonObject;
                tem._indexID = item.GetInt("_indexID");
                tem._mlebelPrice =  GameDataUtils.GetBigIntegerInString(item.GetString("_mlebelPrice"));
                tem._mlebelBtntext = GameDataUtils.GetBigIntegerInString(item.GetString("_mlebelBtntext"));
                tem._mPromotionLevel = item.GetInt("_mPromotionLevel");
                tem.isNeedGery = item.GetBoolean("isNeedGery");
                tem.isLock = item.GetBoolean("isLock");
                tem.IsUpgrades = item.GetBoolean("isUpgrades");
                GameDataUtils._ballOptionData.Add(tem);

                CurrentBallData temCur = new CurrentBallData();
                temCur.CostBase = tem._mlebelBtntext;
                temCur.WorthBase = tem._mlebelPrice;
                temCur._indexID = tem._indexID;
                GameDataUtils._currentBallDatas.Add(temCur);

            }
        }
        else
        {
            GameDataUtils.LevelArray = new JsonArray();
            // A fresh save builds exactly 12 entries, so LoadBallData must supply at least 12 rows
            // in _worldBallDatas. Every entry starts locked at promotion level 0.
            for (int i = 0; i < 12; i++)
            {
                JsonObject jobj = new JsonObject();
                OptionData tem = new OptionData();
                WorldBallData tWD = GameDataUtils._worldBallDatas[i];
                // _mlebelPrice comes from the worth fields and _mlebelBtntext from the cost
                // fields. The same pairing maps them to WorthBase and CostBase in CurrentBallData.
                BigInteger _mlebelPrice = GameDataUtils.getBigInteger((int)tWD.WorthBase, tWD.index1);//升级庭车产量
                BigInteger _mlebelBtntext = GameDataUtils.getBigInteger((int)tWD.CostBase, tWD.index0);//升级庭车的花费
                tem._indexID = i;
                tem._mlebelPrice = _mlebelPrice;
                tem._mlebelBtntext = _mlebelBtntext;
                tem._mPromotionLevel = 0;
                tem.isNeedGery = false;
                tem.isLock = true;
                tem.IsUpgrades = false;
                jobj.Add("_indexID", i);
                jobj.Add("_mlebelPrice", _mlebelPrice.ToString());
                jobj.Add("_mlebelBtntext", _mlebelBtntext.ToString());
                jobj.Add("_mPromotionLevel", tem._mPromotionLevel);
                jobj.Add("isNeedGery", tem.isNeedGery);
                jobj.Add("isLock", tem.isLock);
                jobj.Add("isUpgrades", tem.IsUpgrades);
                GameDataUtils._ballOptionData.Add(tem);
                GameDataUtils.LevelArray.Add(jobj);
                CurrentBallData temCd = new CurrentBallData();
                temCd.CostBase = _mlebelBtntext;
                temCd.WorthBase = _mlebelPrice;
                temCd._indexID = i;
                GameDataUtils._currentBallDatas.Add(temCd);
            }
            PlayerPrefsCustom("LevelData", GameDataUtils.LevelArray.ToString());

        }
    }


    /// <summary>
    /// 加载本地gift礼盒数据
    /// </summary>
    private void loadGiftsData() {
        JsonObject giftJobj = DeserializeObjectJsonObject("Configs/GiftListData");
        GiftsData mData = new GiftsData();
        mData.unlock = giftJobj.GetInt("unlock");
        JsonArray jarr = giftJobj.GetJsonArray("gifts");
        List<GiftsItemsData> gLst = new List<GiftsItemsData>();
        for (int i = 0; i < jarr.Count; i++)
        {
            GiftsItemsData gData = new GiftsItemsData();
            JsonObject jobj = jarr[i] as JsonObject;
            gData.GemNumb = jobj.GetInt("GemNumb");
            gData.FastCash = jobj.GetInt("FastCash");
            gData.Boost = jobj.GetInt("Boost");
            gData.ShowPrices = jobj.GetString("ShowPrices");
            gData.Prices = jobj.GetString("Prices");
            gLst.Add(gData);
        }
        mData.items = gLst;
        GameDataUtils.mineGiftData = mData;
    }

    /// <summary>
    /// 加载车资源
    /// </summary>
    public void LoadWorldBallsSprites()
    {
        string packPath = EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup);
        // This relies on _currentBallDatas and _ballOptionData sharing the same index order;
        // LoadLevelData adds one entry to each per item. Atlas names are 1-based, so index 0 reads
        // "Car1".
        for (int i = 0; i < GameDataUtils._currentBallDatas.Count; i++)
        {
            CurrentBallData temCBData = GameDataUtils._currentBallDatas[i];
            OptionData temOption = GameDataUtils._ballOptionData[i];

            Sprite sprite = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1));
            // Promotion level plus one picks the sprite set against the thresholds in
            // _LevelPromis. Below [0] uses the plain names, below [1] the "_1" set, below [2] the
            // "_2" set, and anything else the "_3" set. Promotion level 0 gives 1.
            int index = temOption._mPromotionLevel + 1;
            if (index < GameDataUtils._LevelPromis[0])
            {
                temCBData._mspriteBig = sprite;
                temCBData._msprite0 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_Detail1");
                temCBData._msprite1 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_Detail2");
                temCBData._msprite2 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_Detail3");
            }
            else if (index < GameDataUtils._LevelPromis[1])
            {
                temCBData._mspriteBig = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_1");
                temCBData._msprite0 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_1_Detail1");
                temCBData._msprite1 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_1_Detail2");
                temCBData._msprite2 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_1_Detail3");
            }
            else if (index < GameDataUtils._LevelPromis[2])
            {
                temCBData._mspriteBig = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_2");
                temCBData._msprite0 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_2_Detail1");
                temCBData._msprite1 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_2_Detail2");
                temCBData._msprite2 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_2_Detail3");
            }
            else
            {
                temCBData._mspriteBig = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_3");
                temCBData._msprite0 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_3_Detail1");
                temCBData._msprite1 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_3_Detail2");
                temCBData._msprite2 = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_3_Detail3");
            }
            temCBData._mspriteSmall = pTextureManage.LoadAtlasSprite(packPath, "Car" + (i + 1) + "_Min");
            // Writing the item back keeps the change whether CurrentBallData is a class or a
            // struct.
            GameDataUtils._currentBallDatas[i] = temCBData;
        }
    }


    /// <summary>
    /// 加载数据表所提供的信息
    /// </summary>
    /// <param name="outOptionLists">输出的数据表的内容</param>
    /// <param name="inWorldData">读取的数据表</param>
    /// <param name="length">数据表长度</param>
    private void LoadData(string keyWord,List<OptionData> outOptionLists,List<WorldBallData> inWorldData,int length)
    {
        // When a save exists, it decides the count. length and inWorldData are used only to build
        // defaults, and then the table needs at least length rows.
        JsonArray jarr = this.GetSavedArray(keyWord);
        if (jarr!=null)
        {
            for (int i = 0; i < jarr.Count; i++)
            {
                OptionData tem = new OptionData();
                JsonObject item = jarr[i] as JsonObject;
                tem._indexID = item.GetInt("_indexID");
                tem._mStrID = item.GetString("_mStrID");
                tem._munitStr = item.GetString("_munitStr");
                tem._mlebelData = item.GetFloat("_mlebelData");
                tem._mPartData = item.GetFloat("_mPartData");//升级后的发动机常量
                tem._mlebelBtntext = GameDataUtils.GetBigIntegerInString(item.GetString("_mlebelBtntext"));
                tem._mPromotionLevel = item.GetInt("_mPromotionLevel");
                tem.isNeedGery = item.GetBoolean("isNeedGery");
                tem.isLock = item.GetBoolean("isLock");
                tem.IsUpgrades = item.GetBoolean("isUpgrades");
                outOptionLists.Add(tem);
                AddCurrentPartDatas(tem);
            }

        }
        else
        {

            JsonArray array = new JsonArray();
            for (int i = 0; i < length; i++)
            {
                JsonObject jobj = new JsonObject();
                OptionData tem = new OptionData();
                WorldBallData worldData = inWorldData[i];
                tem._indexID = i;
                tem._mStrID = worldData.Name;
                tem._mlebelData = worldData.TextData;
                tem._mPartData = worldData.DataMin;
                tem._munitStr = worldData.UnitStr;
                tem._mlebelBtntext = GameDataUtils.getBigInteger((int)worldData.CostBase, worldData.index0);
                tem._mPromotionLevel = 0;
                // Unlike cars, parts start unlocked and upgradable. Their value comes from DataMin
                // and their label from TextData.
                tem.isNeedGery = true;
                tem.isLock = false;
                tem.IsUpgrades = true;
                jobj.Add("_indexID", i);
                jobj.Add("_mStrID", tem._mStrID);
                jobj.Add("_munitStr", tem._munitStr);
                jobj.Add("_mPartData", tem._mPartData);
                jobj.Add("_mlebelData", tem._mlebelData);
                jobj.Add("_mlebelBtntext", tem._mlebelBtntext.ToString());
                jobj.Add("_mPromotionLevel", tem._mPromotionLevel);
                jobj.Add("isNeedGery", tem.isNeedGery);
                jobj.Add("isLock", tem.isLock);
                jobj.Add("isUpgrades", tem.IsUpgrades);

                outOptionLists.Add(tem);
                array.Add(jobj);
                AddCurrentPartDatas(tem);
            }
            PlayerPrefsCustom(keyWord, array.ToString());
        }
    }
    /// <summary>
    /// 添加对象加载默认数据
    /// </summary>
    private void AddCurrentPartDatas(OptionData _opitonData)
    {
        CurrentPartData tem = new CurrentPartData();
        tem._indexID = _opitonData._indexID;
        tem.CostBase = _opitonData._mlebelBtntext;
        tem._StrID = _opitonData._mStrID;
        tem._mlebelData = _opitonData._mlebelData;
        tem._mPartData = _opitonData._mPartData;
        GameDataUtils._currentPartDatas.Add(tem);
    }

    /// <summary>
    /// 加载车身部件数据
    /// </summary>
    private void LoadPartsData()
    {
        JsonArray jarr = DeserializeObjectJsonArray("Configs/WorldPartsData");
        for (int i = 0; i < jarr.Count; i++)
        {
            WorldBallData tem = new WorldBallData();
            JsonObject jobj = jarr[i] as JsonObject;
            tem.CostBase = float.Parse(jobj.GetString("CostBase"), CultureInfo.InvariantCulture) * 1000;
            tem.CostFactor = float.Parse(jobj.GetString("CostFactor"), CultureInfo.InvariantCulture) * 1000;
            tem.index0 = int.Parse(jobj.GetString("Index"));
            tem.Name = jobj.GetString("Name");
            tem.DataMax = float.Parse(jobj.GetString("DataMax"), CultureInfo.InvariantCulture);
            tem.DataMin = float.Parse(jobj.GetString("DataMin"), CultureInfo.InvariantCulture);
            tem.LvMax = int.Parse(jobj.GetString("LvMax"));
            tem.Inter = float.Parse(jobj.GetString("Inter"), CultureInfo.InvariantCulture);
            tem.TextData = float.Parse(jobj.GetString("TextData"), CultureInfo.InvariantCulture);
            tem.TextInter = float.Parse(jobj.GetString("TextInter"), CultureInfo.InvariantCulture);
            tem.UnitStr = jobj.GetString("Unit");
            GameDataUtils._worldPartsDatas.Add(tem);
        }
    }
    /// <summary>
    /// 加载车身部件面板数据
    /// </summary>
    private void LoadPartsUserdData()
    {
        this.LoadData("PartsUserdData",GameDataUtils._PartsOptionData,GameDataUtils._worldPartsDatas,10);
        // The last three saved part entries are kept in their own fields and taken out of the
        // list, so the panel list holds only the rest. With the default length of 10, that leaves
        // 7. The list needs at least three entries or these indexes go negative.
        GameDataUtils.beltData = GameDataUtils._PartsOptionData[GameDataUtils._PartsOptionData.Count - 3];
        GameDataUtils.teenthClipPosData = GameDataUtils._PartsOptionData[GameDataUtils._PartsOptionData.Count - 2];
        GameDataUtils.NormalBallColliderData = GameDataUtils._PartsOptionData[GameDataUtils._PartsOptionData.Count - 1];
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.beltData);
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.teenthClipPosData);
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.NormalBallColliderData);
    }
    /// <summary>
    /// 加载无序的UI面板数据
    /// </summary>
    private void LoadOtherUIOptions()
    {
        JsonObject jarr = DeserializeObjectJsonObject("Configs/OtherItem");
        // If any of these keys is missing, nothing below runs and AchievementsUnitStr stays empty.
        // The unit lookups in loadAchievementsData then find no entries.
        if (jarr.ContainsKey("Shop")&& jarr.ContainsKey("Setting")&&jarr.ContainsKey("Boost")&&jarr.ContainsKey("Dashboard")&&jarr.ContainsKey("TruckAward"))
        {
            JsonArray Setting = jarr.GetJsonArray("Setting");
            JsonArray Shop = jarr.GetJsonArray("Shop");
            JsonArray Boost = jarr.GetJsonArray("Boost");
            JsonArray Dashboard = jarr.GetJsonArray("Dashboard");
            JsonArray levelMode = jarr.GetJsonArray("levelMode");
            JsonArray TruckAward = jarr.GetJsonArray("TruckAward");
            JsonObject accelerateJobj = jarr.GetJsonObject("accelerate");
            JsonObject AchievementsUnit = jarr.GetJsonObject("AchievementsUnit");

            GameDataUtils._accelerate = new accelerate {
                _MaxClick = int.Parse(accelerateJobj.GetString("MaxClick")),
                _PressLimitMultiple = float.Parse(accelerateJobj.GetString("PressLimitMultiple"), CultureInfo.InvariantCulture),
                _CrushLimitMultiple = float.Parse(accelerateJobj.GetString("CrushLimitMultiple"), CultureInfo.InvariantCulture),
                _ReduceTime = float.Parse(accelerateJobj.GetString("ReduceTime"), CultureInfo.InvariantCulture),
                _MaxKeepTime = float.Parse(accelerateJobj.GetString("MaxKeepTime"), CultureInfo.InvariantCulture)
            };
            for (int i = 0; i < Setting.Count; i++)
            {
                OptionData tem = new OptionData();
                JsonObject jobj = Setting[i] as JsonObject;
                tem._mStrID = jobj.GetString("ID");
                tem._mlebel = jobj.GetString("Lebel");
                tem._mScnedLabel = jobj.GetString("LabelScend");
                tem._mButtonText = jobj.GetString("ButtonText");
                GameDataUtils._SettingsOptionData.Add(tem);
            }
            for (int i = 0; i < Shop.Count; i++)
            {
                OptionData tem = new OptionData();
                JsonObject jobj = Shop[i] as JsonObject;
                tem._mStrID = jobj.GetString("ID");
                tem._mlebel = jobj.GetString("Lebel");
                tem._mScnedLabel = jobj.GetString("LabelScend");
                tem._mButtonText = jobj.GetString("ButtonText");
                GameDataUtils._ShopOptionData.Add(tem);
            }
            for (int i = 0; i < Boost.Count; i++)
            {
                OptionData tem = new OptionData();
                JsonObject jobj = Boost[i] as JsonObject;
                tem._mStrID = jobj.GetString("ID");
                tem._mlebel = jobj.GetString("Lebel");
                tem._mScnedLabel = jobj.GetString("LabelScend");
                tem._mButtonText = jobj.GetString("ButtonText");
                GameDataUtils._BoostOptionData.Add(tem);
            }
            for (int i = 0; i < Dashboard.Count; i++)
            {
                DashboardData tem = new DashboardData();
                JsonObject jobj = Dashboard[i] as JsonObject;
                tem.Multiple = jobj.GetFloat("Multiple");
                // The table value is multiplied by 60, so a Duration of 5 is stored as 300.
                tem.Duration = jobj.GetInt("Duration") * 60;
                GameDataUtils._dashboardData.Add(tem);
            }
            GameDataUtils.levelModelists = new List<int>();
            for (int i = 0; i < levelMode.Count; i++)
            {
                JsonObject jobj = levelMode[i] as JsonObject;
                GameDataUtils.levelModelists.Add(jobj.GetInt("unlovklV"));
            }
            TruckAwardData Award = new TruckAwardData();
            List<TruckAwardBaseData> temLst = new List<TruckAwardBaseData>();
            for (int i = 0; i < TruckAward.Count; i++)
            {
                TruckAwardBaseData Obj = new TruckAwardBaseData();
                JsonObject jobj = TruckAward[i] as JsonObject;
                Obj.count = jobj.GetInt("count");
                Obj.duration = jobj.GetInt("duration");
                temLst.Add(Obj);
            }
            Award.truckItems = temLst;
            GameDataUtils._truckAwardData = Award;
            
            // Dictionary.Add throws on a repeated key, so a second call on the same instance
            // throws here.
            AchievementsUnitStr.Add("Curshed", AchievementsUnit.GetString("Curshed"));
            AchievementsUnitStr.Add("TapAndBreak", AchievementsUnit.GetString("TapAndBreak"));
            AchievementsUnitStr.Add("GatherIncome", AchievementsUnit.GetString("GatherIncome"));
            AchievementsUnitStr.Add("LifeTimeCash", AchievementsUnit.GetString("LifeTimeCash"));
            AchievementsUnitStr.Add("TimeInApp", AchievementsUnit.GetString("TimeInApp"));
            AchievementsUnitStr.Add("BoostTime", AchievementsUnit.GetString("BoostTime"));




        }
        else
        {
            Debug.LogError("------------------------ 数据表出错 --------------------------");
        }

    }

    /// <summary>
    /// 加载广告转盘中需要使用的数据
    /// </summary>
    private void LoadRandomEvent()
    {
        JsonObject RandomEvent = DeserializeObjectJsonObject("Configs/RandomEvent");
        GameDataUtils._randomContent = new RandomContent();
        // Each section is optional. A missing Content or Weights leaves the new RandomContent at
        // its defaults, and a missing EN_Text leaves _randomContentText as it was.
        if (RandomEvent.ContainsKey("Content"))
        {
            JsonObject Content = RandomEvent.GetJsonObject("Content");
            GameDataUtils._randomContent.StartTime = Content.GetFloat("StartTime");
            GameDataUtils._randomContent.InterValTime = Content.GetFloat("InterValTime");
            GameDataUtils._randomContent.FadeTime = Content.GetFloat("FadeTime");
            GameDataUtils._randomContent.GemCount = Content.GetFloat("GemCount");
            // These config keys start with a digit, so they map to MultiTime_4 here and
            // MultiTime_8 on the next line.
            GameDataUtils._randomContent.MultiTime_4 = Content.GetFloat("4MultiTime");
            GameDataUtils._randomContent.MultiTime_8 = Content.GetFloat("8MultiTime");
            GameDataUtils._randomContent.FreeMoneyTime = Content.GetFloat("FreeMoneyTime");
            GameDataUtils._randomContent.FreeMoneyMulti = Content.GetFloat("FreeMoneyMulti");
            GameDataUtils._randomContent.FreeMoneyMulti1 = Content.GetFloat("FreeMoneyMulti1");
        }
        if (RandomEvent.ContainsKey("Weights"))
        {
            JsonObject Weights = RandomEvent.GetJsonObject("Weights");
            Dictionary<string ,float> temdic = new Dictionary<string, float>();
            temdic.Add("FreeGem",Weights.GetFloat("FreeGem"));
            temdic.Add("4Multi", Weights.GetFloat("4Multi"));
            temdic.Add("8Multi", Weights.GetFloat("8Multi"));
            temdic.Add("FreeMoney", Weights.GetFloat("FreeMoney"));
            GameDataUtils._randomContent.AllWeight = temdic;
        }
        if (RandomEvent.ContainsKey("EN_Text"))
        {
            // Only the EN_Text block is read, whatever CurrentLanguage is set to.
            JsonArray Text = RandomEvent.GetJsonArray("EN_Text");
            List<RandomContentText> Lst = new List<RandomContentText>();
            for (int i = 0; i < Text.Count; i++)
            {
                RandomContentText temMode = new RandomContentText();
                JsonObject ModeItem = Text[i] as JsonObject;
                temMode.StrID = ModeItem.GetString("ID");
                temMode.Lebel = ModeItem.GetString("Lebel");
                temMode.LebelText = ModeItem.GetString("LebelText");
                temMode.Button1 = ModeItem.GetString("Button1");
                temMode.Button2 = ModeItem.GetString("Button2");
                Lst.Add(temMode);
            }
            GameDataUtils._randomContentText = Lst;
        }
    }

    /// <summary>
    /// 加载特别转盘数据
    /// </summary>
    private void LoadRandomEventSp()
    {
        JsonObject RandomEvent = DeserializeObjectJsonObject("Configs/RandomEventSp");
        GameDataUtils._randomContentSP = new RandomContentSp();
        if (RandomEvent.ContainsKey("Content"))
        {
            JsonObject Content = RandomEvent.GetJsonObject("Content");
            GameDataUtils._randomContentSP.StartTime = Content.GetFloat("StartTime");
            GameDataUtils._randomContentSP.InterValTime = Content.GetFloat("InterValTime");
            GameDataUtils._randomContentSP.StartTimeMult = Content.GetFloat("StartTimeMult");
            GameDataUtils._randomContentSP.SpOutPutTime = Content.GetFloat("SpOutPutTime");
            GameDataUtils._randomContentSP.LubricantTime = Content.GetFloat("LubricantTime");
            GameDataUtils._randomContentSP.FirepowerTime = Content.GetFloat("FirepowerTime");
            GameDataUtils._randomContentSP.RareMetalsTime = Content.GetFloat("RareMetalsTime");
            GameDataUtils._randomContentSP.SpOutPutData = Content.GetFloat("SpOutPutData");
        }
        if (RandomEvent.ContainsKey("Weights"))
        {
            JsonObject Weights = RandomEvent.GetJsonObject("Weights");
            Dictionary<string, float> temdic = new Dictionary<string, float>();
            temdic.Add("Firepower", Weights.GetFloat("Firepower"));
            temdic.Add("RareMetals", Weights.GetFloat("RareMetals"));
            GameDataUtils._randomContentSP.AllWeight = temdic;
        }
        if (RandomEvent.ContainsKey("EN_Text"))
        {
            JsonArray Text = RandomEvent.GetJsonArray("EN_Text");
            List<RandomContentText> Lst = new List<RandomContentText>();
            for (int i = 0; i < Text.Count; i++)
            {
                RandomContentText temMode = new RandomContentText();
                JsonObject ModeItem = Text[i] as JsonObject;
                temMode.StrID = ModeItem.GetString("ID");
                temMode.Lebel = ModeItem.GetString("Lebel");
                temMode.LebelText = ModeItem.GetString("LebelText");
                temMode.Button1 = ModeItem.GetString("Button1");
                Lst.Add(temMode);
            }
            GameDataUtils._randomContentTextSP = Lst;
        }
    }

    /// <summary>
    /// 加载增速数据
    /// </summary>
    private void loadTimeBuffs()
    {
        JsonArray TimeBufflist = this.GetSavedArray("TimeBuffs");
        // All six slots are reset first, so _AllBuffsList needs at least six entries. Saved
        // entries then fill the slots by position.
        GameDataUtils._AllBuffsList[0] = new BaseBuff();
        GameDataUtils._AllBuffsList[1] = new BaseBuff();
        GameDataUtils._AllBuffsList[2] = new BaseBuff();
        GameDataUtils._AllBuffsList[3] = new BaseBuff();
        GameDataUtils._AllBuffsList[4] = new BaseBuff();
        GameDataUtils._AllBuffsList[5] = new BaseBuff();
        if (TimeBufflist!=null)
        {
            for (int i = 0; i < TimeBufflist.Count; i++)
            {
                JsonObject jd = TimeBufflist[i] as JsonObject;
                BaseBuff timebuff = GameDataUtils._AllBuffsList[i];
                timebuff.StrID = jd.GetString("StrID");
                timebuff.Multi = jd.GetInt("Multi");
                timebuff.duration = jd.GetLong("duration");
                timebuff.isPermanent = jd.GetBoolean("isPermanent");
                // mlevel may be missing from a saved entry and then defaults to 0.
                if (jd.ContainsKey("mlevel"))
                {
                    timebuff.mlevel = jd.GetInt("mlevel");
                }
                else
                {
                    timebuff.mlevel = 0;
                }
                GameDataUtils._AllBuffsList[i] = timebuff;
            }

        }
        else
        {
            JsonArray array = new JsonArray();
            // The default save holds three entries, while the loaded list keeps six fresh slots
            // and SaveAllBuffsState writes every slot.
            for (int i = 0; i < 3; i++)
            {
                JsonObject jobj = new JsonObject();
                jobj.Add("StrID", string.Empty);
                jobj.Add("duration", 0);
                jobj.Add("isPermanent", false);
                jobj.Add("mlevel", 0);
                jobj.Add("Multi", 0);
                array.Add(jobj);
            }
            PlayerPrefsCustom("TimeBuffs", array.ToString());
        }
    }

    /// <summary>
    /// 加载成就数据
    /// </summary>
    private void loadAchievementsData()
    {
        JsonObject jarr = DeserializeObjectJsonObject("Configs/AchievementTarget");
        JsonArray achCurshed = jarr.GetJsonArray("Curshed");
        JsonArray achTapAndBreak = jarr.GetJsonArray("TapAndBreak");
        JsonArray achGatherIncome = jarr.GetJsonArray("GatherIncome");
        JsonArray achLifeTimeCash = jarr.GetJsonArray("LifeTimeCash");
        JsonArray achTimeInApp = jarr.GetJsonArray("TimeInApp");
        JsonArray achBoostTime = jarr.GetJsonArray("BoostTime");
        // These calls must fill _worldAchievementsDatas before the fresh branch below reads the
        // first reward and target of each ID.
        LoadAchievementInfor(achCurshed, "Curshed");
        LoadAchievementInfor(achTapAndBreak, "TapAndBreak");
        LoadAchievementInfor(achGatherIncome, "GatherIncome");
        LoadAchievementInfor(achLifeTimeCash, "LifeTimeCash");
        LoadAchievementInfor(achTimeInApp, "TimeInApp");
        LoadAchievementInfor(achBoostTime, "BoostTime");
        JsonArray jd = this.GetSavedArray("AchievementsData");
        if (jd!=null)
        {
            for (int i = 0; i < jd.Count; i++)
            {
                JsonObject jobj = jd[i] as JsonObject;
                CurrentAchievementData cDatas = new CurrentAchievementData();
                AchievementOptionData oDatas = new AchievementOptionData();
                string strID = jobj.GetString("_StrID");
                cDatas._StrID = strID;
                cDatas._mLevel = jobj.GetInt("_mLevel");
                cDatas._reworldNum = jobj.GetInt("_reworldNum");
                // An empty target string is read as zero.
                if (jobj.GetString("_targetNum").Equals(string.Empty)||jobj.GetString("_targetNum").Equals(null))
                {
                    cDatas._targetNum = new BigInteger("0",10);
                }
                else
                {
                    cDatas._targetNum =new BigInteger(jobj.GetString("_targetNum"), 10);
                }
                oDatas._StrID = strID;
                oDatas._reworldNum = cDatas._reworldNum;
                oDatas._targetNum = cDatas._targetNum.ToString();
                // This throws KeyNotFoundException if the saved ID is not one of the six unit keys
                // loaded by LoadOtherUIOptions.
                oDatas._unitStr = AchievementsUnitStr[strID];
                GameDataUtils._achievementsData.Add(oDatas);
                GameDataUtils._currentAchievementsDatas.Add(cDatas);
            }
        }
        else
        {
            JsonArray jArr = new JsonArray();
            // These IDs match the six config arrays and the unit keys. Each config array needs at
            // least one row for the [0] lookups.
            string[] strIds = new string[6] { "Curshed", "TapAndBreak", "GatherIncome", "LifeTimeCash", "TimeInApp", "BoostTime" };
            for (int i = 0; i < strIds.Length; i++)
            {
                JsonObject jobj = new JsonObject();
                CurrentAchievementData cDatas = new CurrentAchievementData();
                AchievementOptionData oDatas = new AchievementOptionData();
                string strID = strIds[i];
                cDatas._StrID = strID;
                cDatas._mLevel = 0;
                cDatas._reworldNum = GameDataUtils._worldAchievementsDatas[strID].ReworldNum[0];
                cDatas._targetNum =new  BigInteger(GameDataUtils._worldAchievementsDatas[strID].TargetNum[0],10);
                oDatas._StrID = strID;
                oDatas._reworldNum = cDatas._reworldNum;
                oDatas._targetNum = cDatas._targetNum.ToString();
                oDatas._unitStr = AchievementsUnitStr[strID];
                jobj.Add("_StrID", strID);
                jobj.Add("_mLevel", cDatas._mLevel);
                jobj.Add("_reworldNum", cDatas._reworldNum);
                jobj.Add("_targetNum", cDatas._targetNum);
                jArr.Add(jobj);
                GameDataUtils._achievementsData.Add(oDatas);
                GameDataUtils._currentAchievementsDatas.Add(cDatas);
            }
            PlayerPrefsCustom("AchievementsData", jArr.ToString());
        }
        
    }

    private void LoadAchievementInfor(JsonArray jarr,string keyID)
    {
        WorldAchievementsData  data = new WorldAchievementsData();
        // Reward and Target are kept as parallel arrays indexed by achievement level. Targets stay
        // strings so they can be parsed as BigInteger later.
        int[] rewNum = new int[jarr.Count];
        string[] tarNum = new string[jarr.Count];
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            rewNum[i] = jobj.GetInt("Reward");
            tarNum[i] =jobj.GetString("Target");
        }
        data.ReworldNum = rewNum;
        data.TargetNum = tarNum;
        // Add throws if the same keyID is loaded twice.
        GameDataUtils._worldAchievementsDatas.Add(keyID, data);
    }


    /// <summary>
    /// 存储游戏的所有信息
    /// </summary>
    public void SaveData()
    {
        // During guidance the whole save is skipped, so progress made there is not stored.
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        SaveBallData();
        SavePartsData();
        SaveUserData();
        SaveAllBuffsState();
        SaveAchievementData();
    }
    private void SaveAchievementData()
    {
        // Targets are saved as base-10 strings, which matches the BigInteger parse in
        // loadAchievementsData.
        JsonArray jarr = new JsonArray();
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            CurrentAchievementData temCDatas = GameDataUtils._currentAchievementsDatas[i];
            JsonObject jobj = new JsonObject();
            jobj.Add("_StrID", temCDatas._StrID);
            jobj.Add("_mLevel", temCDatas._mLevel);
            jobj.Add("_reworldNum", temCDatas._reworldNum);
            jobj.Add("_targetNum", temCDatas._targetNum.ToString());
            jarr.Add(jobj);
        }
        PlayerPrefsCustom("AchievementsData", jarr.ToString());
    }
    /// <summary>
    /// 保存车身数据
    /// </summary>
    private void SaveBallData()
    {
        // The key names must match the reader in LoadLevelData.
        JsonArray jarr = new JsonArray();
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            JsonObject jobj = new JsonObject();
            OptionData temD = GameDataUtils._ballOptionData[i];
            jobj.Add("_indexID", temD._indexID);
            jobj.Add("_mlebelPrice", temD._mlebelPrice.ToString());
            jobj.Add("_mlebelBtntext", temD._mlebelBtntext.ToString());
            jobj.Add("_mPromotionLevel", temD._mPromotionLevel);
            jobj.Add("isNeedGery", temD.isNeedGery);
            jobj.Add("isLock",  temD.isLock);
            jobj.Add("isUpgrades", temD.IsUpgrades);
            jarr.Add(jobj);
        }
        PlayerPrefsCustom("LevelData", jarr.ToString());
    }
    /// <summary>
    /// 保存部件数据
    /// </summary>
    private void SavePartsData()
    {
        JsonArray jarr = new JsonArray();
        // The three held-out entries go back on the end in the same order LoadPartsUserdData takes
        // them off, so the saved array round-trips. They are removed again after serializing.
        GameDataUtils._PartsOptionData.Add(GameDataUtils.beltData);
        GameDataUtils._PartsOptionData.Add(GameDataUtils.teenthClipPosData);
        GameDataUtils._PartsOptionData.Add(GameDataUtils.NormalBallColliderData);
        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            JsonObject jobj = new JsonObject();
            OptionData temD = GameDataUtils._PartsOptionData[i];
            jobj.Add("_indexID", temD._indexID);
            jobj.Add("_mStrID", temD._mStrID);
            jobj.Add("_munitStr", temD._munitStr);
            jobj.Add("_mPartData", temD._mPartData);
            jobj.Add("_mlebelData", temD._mlebelData);
            jobj.Add("_mlebelBtntext", temD._mlebelBtntext.ToString());
            jobj.Add("_mPromotionLevel", temD._mPromotionLevel);
            jobj.Add("isNeedGery", temD.isNeedGery);
            jobj.Add("isLock", temD.isLock);
            jobj.Add("isUpgrades", temD.IsUpgrades);
            jarr.Add(jobj);
        }
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.beltData);
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.teenthClipPosData);
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.NormalBallColliderData);
        PlayerPrefsCustom("PartsUserdData", jarr.ToString());
    }
    /// <summary>
    /// 保存玩家数据
    /// </summary>
    private void SaveUserData()
    {
        // A new object is built on each save, so any key not added here drops out of the save.
        // IsinGuidance is never written here, so after the first real save the load leaves that
        // flag at its prior value.
        JsonObject jobj = new JsonObject();
        jobj.Add("_currentMoney", GameDataUtils._currentMoney.ToString()) ;
        jobj.Add("_collectMoney", GameDataUtils._collectMoney.ToString());
        jobj.Add("_currentExp", GameDataUtils._currentExp.ToString());
        jobj.Add("_currentLevel", GameDataUtils._currentLevel);
        jobj.Add("_currentLevelMaxExp", GameDataUtils._currentLevelMaxExp.ToString());
        jobj.Add("_currentDiamond", GameDataUtils._currentDiamond);
        jobj.Add("_totalStarCount", GameDataUtils._totalStarCount);
        jobj.Add("FastCashCD", GameDataUtils.FastCashCD);
        jobj.Add("removeAds", GameDataUtils.removeAds);
        jobj.Add("SpecitalBuy", GameDataUtils.SpecitalBuy);
        jobj.Add("isHasGuidedScore", GameDataUtils.isHasGuidedScore);
        jobj.Add("isGuidedScoreClose", GameDataUtils.isGuidedScoreClose);
        jobj.Add("CountTimeToColdDownTime", GameDataUtils.CountTimeToColdDownTime);
        jobj.Add("randomFreetime", GameDataUtils.randomFreetime);
        jobj.Add("hasGoneGift", GameDataUtils.hasGoneGift);
        jobj.Add("giftID", GameDataUtils.giftID);
        jobj.Add("giftDateTime", GameDataUtils.giftDateTime);
        jobj.Add("levelUpCD", GameDataUtils.levelUpCD);
        


        JsonObject achievementBuriedPoint = new JsonObject();
        achievementBuriedPoint.Add("_CurshedNum", GameDataUtils._achievementBuriedPoint._CurshedNum.ToString());
        achievementBuriedPoint.Add("_TapAndBreak", GameDataUtils._achievementBuriedPoint._TapAndBreak.ToString());
        achievementBuriedPoint.Add("_GatherIncome", GameDataUtils._achievementBuriedPoint._GatherIncome.ToString());
        achievementBuriedPoint.Add("_LifeTimeCash", GameDataUtils._achievementBuriedPoint._LifeTimeCash.ToString());
        achievementBuriedPoint.Add("_TimeInApp", GameDataUtils._achievementBuriedPoint._TimeInApp.ToString());
        achievementBuriedPoint.Add("_BoostTime", GameDataUtils._achievementBuriedPoint._BoostTime.ToString());

        jobj.Add("jachievement", achievementBuriedPoint);
        PlayerPrefsCustom("UserData", jobj.ToString());
    }
    /// <summary>
    /// 保存增速数据
    /// </summary>
    private void SaveAllBuffsState()
    {
        // An empty buff list writes nothing.
        if (GameDataUtils._AllBuffsList.Length <= 0)
        {
            return;
        }
        JsonArray jarr = new JsonArray();
        for (int i = 0; i < GameDataUtils._AllBuffsList.Length; i++)
        {
            BaseBuff buff = GameDataUtils._AllBuffsList[i];
            JsonObject jobj = new JsonObject();
            jobj.Add("StrID", buff.StrID);
            jobj.Add("Multi", buff.Multi);
            jobj.Add("duration", buff.duration);
            jobj.Add("isPermanent", buff.isPermanent);
            jobj.Add("mlevel", buff.mlevel);
            jarr.Add(jobj);
        }
        PlayerPrefsCustom("TimeBuffs", jarr.ToString());
    }

    private void OnApplicationQuit()
    {
        // Unity calls this on quit, so state is saved then as well.
        SaveData();
    }

}
