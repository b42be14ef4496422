public enum EPayType
{
    Diamond,
    Coin,
    // Real money, paid through the app store.
    Money,
}
