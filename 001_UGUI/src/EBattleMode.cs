public enum EBattleMode
{
    /// <summary>
    /// Battle modes; in EndlessMode, boss kills also add endless score.
    /// </summary>
    MissionMode,
    EndlessMode,
}
