using Services;

/// <summary>
/// Asks for a rating in the app store once a session, after a good finish from mission
/// POP_MISSION on, by opening the store's rating dialog.
/// </summary>
public class LogicRating
{
    #region 单例

    private static volatile LogicRating mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicRating instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicRating();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    public const uint POP_MISSION = 3;

    private bool mIsPopOnce = false;

    public bool pIsPopOnce { get { return mIsPopOnce; } set { mIsPopOnce = value; } }

    public void PopRatingDialog()
    {
        AppStore.instance.OpenRatingPage();
    }
}
