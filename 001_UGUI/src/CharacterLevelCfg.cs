/// <summary>
/// A character's skill values at one level.
/// </summary>
public class CharacterLevelCfg
{
    #region 私有数据

    private float mSkillTwoValue;

    private float mSkillThreeValue;

    #endregion

    #region 属性

    /// <summary>
    /// Critical hit chance.
    /// </summary>
    public float pSkillTwoValue { get { return mSkillTwoValue; } set { mSkillTwoValue = value; } }

    /// <summary>
    /// What the third skill adds (see CharacterCfg.pSkillThreeName).
    /// </summary>
    public float pSkillThreeValue { get { return mSkillThreeValue; } set { mSkillThreeValue = value; } }

    #endregion
}
