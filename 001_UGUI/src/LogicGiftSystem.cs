using Services;
using UI;

/// <summary>
/// Gift packs, bought with real money in the app store (product "gift.&lt;name&gt;"). Whether a
/// pack was ever bought is the store's answer. The gift page shows an offer.
/// </summary>
public class LogicGiftSystem
{
    #region 单例

    private static volatile LogicGiftSystem mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicGiftSystem instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicGiftSystem();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region Data

    // The app store's answer to the last gift purchase, set by OnPurchaseFinish.
    private bool mPurchasePaid = false;

    #endregion

    #region Gift

    public static string GetProductId(EGiftID gift)
    {
        return "gift." + gift.ToString();
    }

    public bool IsEverBuy(EGiftID gift)
    {
        return AppStore.instance.IsPurchased(GetProductId(gift));
    }

    /// <summary>
    /// The gift to offer: the one asked for unless it was already bought (then None).
    /// </summary>
    public EGiftID GetSuitableGift(EGiftID gift)
    {
        if (gift == EGiftID.None || IsEverBuy(gift))
        {
            return EGiftID.None;
        }
        return gift;
    }

    /// <summary>
    /// Opens the gift page on the gift, with a second gift offered beside it (None: no second).
    /// </summary>
    public void ShowGiftPage(EGiftID gift, EGiftID extraGift)
    {
        UIPGift page = UIPageSystem.instance.CreateAndGetUIPage<UIPGift>();
        page.SetGift(gift, extraGift);
        page.AnimationShow();
    }

    /// <summary>
    /// Offers the gift unless it was already bought; Over when nothing was shown.
    /// </summary>
    public ShowGiftReturnType ShowGiftPageOnMainMenu(EGiftID gift)
    {
        if (GetSuitableGift(gift) == EGiftID.None)
        {
            return ShowGiftReturnType.Over;
        }

        ShowGiftPage(gift, EGiftID.None);
        return ShowGiftReturnType.Show;
    }

    /// <summary>
    /// Buys the gift through the app store; true when it was paid.
    /// </summary>
    public bool BuyGift(EGiftID gift)
    {
        mPurchasePaid = false;
        AppStore.instance.Purchase(GetProductId(gift), OnPurchaseFinish);
        return mPurchasePaid;
    }

    private void OnPurchaseFinish(string product, bool isPaid)
    {
        mPurchasePaid = isPaid;
    }

    #endregion
}
