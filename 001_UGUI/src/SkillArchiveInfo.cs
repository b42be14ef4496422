/// <summary>
/// The player's level of one skill; 0 means not learnt.
/// </summary>
public class SkillArchiveInfo
{
    #region 私有数据

    private uint mId;

    private uint mLvl;

    #endregion

    #region 属性

    public uint pId { get { return mId; } set { mId = value; } }

    public uint pLvl { get { return mLvl; } set { mLvl = value; } }

    #endregion
}
