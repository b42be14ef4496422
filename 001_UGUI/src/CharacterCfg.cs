using System.Collections.Generic;

/// <summary>
/// A playable character: its third skill and the skill values of each level.
/// </summary>
public class CharacterCfg
{
    #region 私有数据

    private string mSkillThreeName;

    private List<CharacterLevelCfg> mLevelList = new List<CharacterLevelCfg>();

    #endregion

    #region 属性

    /// <summary>
    /// Text key of the third skill; it names what the skill raises: "Character.Skill.ZhanYi"
    /// (critical damage), "Character.Skill.JiZhong" (coins) or "Character.Skill.XunJie" (dodge).
    /// </summary>
    public string pSkillThreeName { get { return mSkillThreeName; } set { mSkillThreeName = value; } }

    /// <summary>
    /// Level 1 first: the values of level n are at [n - 1].
    /// </summary>
    public List<CharacterLevelCfg> pLevelList { get { return mLevelList; } }

    #endregion
}
