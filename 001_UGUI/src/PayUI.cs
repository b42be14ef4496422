/// <summary>
/// Pictures of the ways to pay, for the purchase dialogs.
/// </summary>
public class PayUI
{
    public static string GetPayIconPath(EPayType payType)
    {
        return "DwzUI/Icon/Pay" + payType.ToString();
    }
}
