using Services;

/// <summary>
/// Membership level. A level is bought with real money in the app store (product "vip1" ..
/// "vip4"); the highest one paid for counts. With none paid the player is at the base level.
/// </summary>
public class LogicVIP
{
    #region 单例

    private static volatile LogicVIP mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicVIP instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicVIP();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    public static string GetProductId(EVipLevel level)
    {
        return "vip" + (int)level;
    }

    public EVipLevel getCurrentVipLevel()
    {
        for (EVipLevel level = EVipLevel.VIP_4; level > EVipLevel.VIP_0; level--)
        {
            if (AppStore.instance.IsPurchased(GetProductId(level)))
            {
                return level;
            }
        }
        return EVipLevel.VIP_0;
    }
}
