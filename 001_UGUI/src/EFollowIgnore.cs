/// <summary>
/// Axes a pooled object ignores while following a transform (LogicGOCache.GetGOInfoIns).
/// </summary>
public enum EFollowIgnore
{
    NONE,
}
