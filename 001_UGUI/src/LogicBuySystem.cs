using System.Collections.Generic;

/// <summary>
/// Purchases in battle: the shield and special-attack items and revives, paid in diamonds, the
/// game's own currency, from the save.
/// </summary>
public class LogicBuySystem
{
    #region 单例

    private static volatile LogicBuySystem mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicBuySystem instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicBuySystem();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region Data

    // A revive costs this many diamonds more for each revive already used: 10, 20, 30...
    public const uint RELIVE_PRICE_STEP = 10;

    private Dictionary<string, uint> mPriceDict = new Dictionary<string, uint>();

    #endregion

    #region Life

    public void DoInit()
    {
        mPriceDict.Clear();
        foreach (Dictionary<string, string> row in ItemSystem.ReadTable("Shop.txt"))
        {
            mPriceDict[row["ItemType"] + "." + row["PayType"]] = uint.Parse(row["Price"]);
        }
    }

    #endregion

    #region Buy

    private uint GetItemPrice(EItemType itemType, EPayType payType)
    {
        return mPriceDict[itemType.ToString() + "." + payType.ToString()];
    }

    /// <summary>
    /// Buys count items of the type (itemId is the item in the save) and pays for them.
    /// </summary>
    public EPayResultCode BuyItem(uint itemId, EItemType itemType, int count, EPayType payType)
    {
        EPayResultCode result = Pay(GetItemPrice(itemType, payType) * (uint)count);
        if (result != EPayResultCode.PC_SUCCESS)
        {
            return result;
        }

        if (itemType == EItemType.Hudun)
        {
            PlayerArchiveMgr.instance.UpdateHudun(count, true);
        }
        else if (itemType == EItemType.Dazhao)
        {
            PlayerArchiveMgr.instance.UpdateDazhao(count, true);
        }

        return result;
    }

    /// <summary>
    /// Pays for a revive after reliveCnt revives; the caller revives the craft on success.
    /// </summary>
    public EPayResultCode BuyReLive(EPayType payType, uint reliveCnt)
    {
        return Pay(RELIVE_PRICE_STEP * (1 + reliveCnt));
    }

    private EPayResultCode Pay(uint price)
    {
        if (PlayerArchiveMgr.instance.GetDiamond() < price)
        {
            return EPayResultCode.PC_NO_DIAMOND;
        }
        PlayerArchiveMgr.instance.UpdateDiamond(-(int)price, true);
        return EPayResultCode.PC_SUCCESS;
    }

    #endregion
}
