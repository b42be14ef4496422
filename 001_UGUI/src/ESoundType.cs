/// <summary>
/// 声音类型
/// </summary>
public enum ESoundType
{
    Game,
}
