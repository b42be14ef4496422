using Services;

/// <summary>
/// Asks for a rating in the app store once a session, after a good finish from mission
/// POP_MISSION on. The store's rating dialog is opened, and the player gets the rating reward
/// once.
/// </summary>
public class LogicRating
{
    #region Instance

    private static LogicRating mInstance = null;

    public static LogicRating instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LogicRating();
            }
            return mInstance;
        }
    }

    #endregion

    public const uint POP_MISSION = 3;
    public const int RATING_REWARD_DIAMOND = 20;

    private bool mIsPopOnce = false;

    public bool pIsPopOnce { get { return mIsPopOnce; } set { mIsPopOnce = value; } }

    public void PopRatingDialog()
    {
        AppStore.instance.OpenRatingPage();

        if (!PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsObtainRatingReward)
        {
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsObtainRatingReward = true;
            PlayerArchiveMgr.instance.UpdateDiamond(RATING_REWARD_DIAMOND, true);
        }
    }
}
