/// <summary>
/// Gift packs bought with real money. The values double as the item ids of the packs in the item
/// config, so a gift can be looked up with ItemSystem.GetItemInfo((uint)gift).
/// </summary>
public enum EGiftID : uint
{
    None = 0,
    Revive = 50001,
    BuyDoubleCoin = 50002,
    Invincible = 50003,
    HeroMa = 50004,
    AwesomeGun = 50005,
    FreeCoin = 50006,
}
