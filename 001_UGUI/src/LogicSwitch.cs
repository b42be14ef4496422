using System;

/// <summary>
/// Feature switches of the game. They are plain local values here: which features and offers the
/// game shows, and which ad types it asks the ad network for.
/// </summary>
public class LogicSwitch
{
    #region 单例

    private static volatile LogicSwitch mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicSwitch instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicSwitch();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region Data

    private bool mShowPet = true;
    private bool mEndlessBtnShow = true;
    private bool mShowLuckyChest = true;

    // Gift numbers name the gifts in the switches: number n is mGiftNoList[n].
    private readonly EGiftID[] mGiftNoList = new EGiftID[]
    {
        EGiftID.None,
        EGiftID.Revive,
        EGiftID.BuyDoubleCoin,
        EGiftID.Invincible,
        EGiftID.HeroMa,
        EGiftID.AwesomeGun,
        EGiftID.FreeCoin,
    };

    // The gift offered after a finished mission (0: none), in the first game (0: none), and on the
    // battle page's gift button.
    private byte mFinishMissionGiftNo = 2;
    private byte mTeachGiftNo = 0;
    private EGiftID mGameGift = EGiftID.Invincible;

    // 1 shows the random reward after a won mission.
    private byte mShowRandomReward = 1;

    // A chest picked up from this mission on offers a gift.
    private uint mChestGiftFromMission = 5;

    // Ad types tried in turn after a finish (B2) and on the main menu (B3); 0 is no ad.
    private byte mAdType1B2 = 1;
    private byte mAdType2B2 = 2;
    private byte mAdType3B2 = 0;
    private byte mAdType1B3 = 1;
    private byte mAdType2B3 = 0;
    private byte mAdType3B3 = 0;

    public bool pShowPet { get { return mShowPet; } }
    public bool pEndlessBtnShow { get { return mEndlessBtnShow; } }
    public bool pShowLuckyChest { get { return mShowLuckyChest; } }

    public byte pAdType1B2 { get { return mAdType1B2; } }
    public byte pAdType2B2 { get { return mAdType2B2; } }
    public byte pAdType3B2 { get { return mAdType3B2; } }
    public byte pAdType1B3 { get { return mAdType1B3; } }
    public byte pAdType2B3 { get { return mAdType2B3; } }
    public byte pAdType3B3 { get { return mAdType3B3; } }

    #endregion

    #region Switches

    public byte GetShowFinishMissionGiftNo()
    {
        return mFinishMissionGiftNo;
    }

    public byte IfShowTeachGift()
    {
        return mTeachGiftNo;
    }

    public byte IfShowRandomReward()
    {
        return mShowRandomReward;
    }

    public EGiftID IfShowGameGift()
    {
        return mGameGift;
    }

    public bool IfShowGiftPageWhenGetChest(uint missionId)
    {
        return missionId >= mChestGiftFromMission;
    }

    /// <summary>
    /// Turns a gift number ("2") or a gift name ("Invincible") into the gift; anything else is
    /// EGiftID.None.
    /// </summary>
    public EGiftID TransToGiftID(string gift)
    {
        if (string.IsNullOrEmpty(gift))
        {
            return EGiftID.None;
        }

        byte giftNo;
        if (byte.TryParse(gift, out giftNo))
        {
            return giftNo < mGiftNoList.Length ? mGiftNoList[giftNo] : EGiftID.None;
        }

        EGiftID giftId;
        if (Enum.TryParse<EGiftID>(gift, out giftId) && Enum.IsDefined(typeof(EGiftID), giftId))
        {
            return giftId;
        }

        return EGiftID.None;
    }

    #endregion
}
