/// <summary>
/// Payment currencies; Diamond is the only member, with value 0.
/// </summary>
public enum EPayType
{
    Diamond,
}
