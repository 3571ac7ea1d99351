// Stands in for SDKSupervisorDemo, the publisher's ad and analytics SDK compiled with the game:
// analytics (GADesignEvent, FBData*) print one line; a rewarded video is always ready and ShowADS runs its
// callback as if it had been watched; the banner follows GameDataUtils.removeAds; CaculateUnluck counts unlocked cars.
using System;
using System.Globalization;

/// <summary>
/// 广告与统计 SDK
/// </summary>
public class SDKSupervisorDemo
{
    private static SDKSupervisorDemo _instance;

    /// <summary>
    /// 单例，首次使用时创建
    /// </summary>
    public static SDKSupervisorDemo _ins
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SDKSupervisorDemo();
            }
            return _instance;
        }
    }

    private bool _mBannerShown;

    /// <summary>
    /// 激励视频总是就绪
    /// </summary>
    public bool HasVideoADS
    {
        get { return true; }
    }

    /// <summary>
    /// 没有购买去广告时有横幅
    /// </summary>
    public bool HasBanner
    {
        get { return !GameDataUtils.removeAds; }
    }

    /// <summary>
    /// 展示广告：type 0 横幅（只在首次显示时打印），type 2 激励视频（视为看完，随即回调）
    /// </summary>
    public void ShowADS(int type, int id, Action callback = null)
    {
        if (type == 0)
        {
            if (!_mBannerShown)
            {
                _mBannerShown = true;
                Console.WriteLine("SDK: ShowBanner " + id);
            }
        }
        else
        {
            Console.WriteLine("SDK: ShowADS " + type + " " + id + " watched");
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 去广告：隐藏横幅
    /// </summary>
    public void RemoveADS()
    {
        _mBannerShown = false;
        Console.WriteLine("SDK: RemoveADS banner hidden");
    }

    /// <summary>
    /// 已解锁的车辆数
    /// </summary>
    public int CaculateUnluck()
    {
        int count = 0;
        foreach (OptionData data in GameDataUtils._ballOptionData)
        {
            if (!data.isLock)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 解锁后的广告位
    /// </summary>
    public void UnlockForADS(string id)
    {
        Console.WriteLine("SDK: UnlockForADS " + id);
    }

    /// <summary>
    /// 设计事件统计
    /// </summary>
    public static void GADesignEvent(string eventName, params string[] values)
    {
        if (values == null || values.Length == 0)
        {
            Console.WriteLine("GA: Event " + eventName);
        }
        else
        {
            Console.WriteLine("GA: Event " + eventName + " " + string.Join(" ", values));
        }
    }

    /// <summary>
    /// FB 关卡统计
    /// </summary>
    public void FBDataLevel(int level)
    {
        Console.WriteLine("FB: Level " + level);
    }

    /// <summary>
    /// FB 解锁统计
    /// </summary>
    public void FBDataUnlock(int index)
    {
        Console.WriteLine("FB: Unlock " + index);
    }

    /// <summary>
    /// FB 新手引导统计
    /// </summary>
    public void FBDataTrutorial(int step)
    {
        Console.WriteLine("FB: Tutorial " + step);
    }

    /// <summary>
    /// FB 充值统计
    /// </summary>
    public void FBDataPurchase(float cash, int count)
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "FB: Purchase {0} {1}", cash, count));
    }
}
