/// <summary>
/// Which sounds AudioSystem.SetBlock mutes: None plays everything, All mutes everything.
/// </summary>
public enum ESoundBlockType
{
    None,
    All,
}
