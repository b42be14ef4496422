using System;
using Services;

/// <summary>
/// Interstitial ads through the ad network (a stand-in here that never has an ad), and the timed
/// loop that allows an ad after a finish once its cooldown has run out.
/// </summary>
public class LogicAds
{
    #region 单例

    private static volatile LogicAds mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicAds instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicAds();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region Data

    // Seconds between two ads of the timed loop.
    public const float AD_LOOP_CD_TIME = 180f;

    public bool mIsCanPlayAdOnTimeLoop = false;
    private float mAdLoopCDTime = AD_LOOP_CD_TIME;

    #endregion

    #region Life

    public void DoInit()
    {
        mIsCanPlayAdOnTimeLoop = false;
        mAdLoopCDTime = AD_LOOP_CD_TIME;
    }

    /// <summary>
    /// Counts the loop cooldown down; at its end an ad may play at the next finish.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        if (mAdLoopCDTime > 0f)
        {
            mAdLoopCDTime -= deltaTime;
            if (mAdLoopCDTime <= 0f)
            {
                mIsCanPlayAdOnTimeLoop = true;
            }
        }
    }

    #endregion

    #region Ads

    public void RequestInterstitial(Action<string> callBack)
    {
        AdNetwork.instance.RequestInterstitial(callBack);
    }

    /// <summary>
    /// Tries the ad types in turn (0 is no ad) and reports whether one showed.
    /// </summary>
    public bool PlayAd(byte adType1, byte adType2, byte adType3)
    {
        byte[] adTypes = new byte[] { adType1, adType2, adType3 };
        for (int i = 0; i < adTypes.Length; i++)
        {
            if (adTypes[i] != 0 && AdNetwork.instance.ShowAd(adTypes[i]))
            {
                return true;
            }
        }
        return false;
    }

    public void RefreshAdLoopPlayCDTime()
    {
        mIsCanPlayAdOnTimeLoop = false;
        mAdLoopCDTime = AD_LOOP_CD_TIME;
    }

    #endregion
}
