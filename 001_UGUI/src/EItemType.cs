/// <summary>
/// Two item kinds, Hudun and Dazhao, with values 0 and 1.
/// </summary>
public enum EItemType
{
    Hudun,
    Dazhao,
}
