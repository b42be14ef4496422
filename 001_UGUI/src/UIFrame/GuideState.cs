namespace UI
{
    /// <summary>
    /// The first game's guide steps, in order: the special-attack guide, the shield guide, then
    /// the end.
    /// </summary>
    public enum GuideState
    {
        BattleBlank,
        BattleSkillAngryGuide,
        BattleSkillDefenseGuide,
        EndGuide,
    }
}
