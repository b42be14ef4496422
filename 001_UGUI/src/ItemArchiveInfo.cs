/// <summary>
/// An item the player owns: a character or pet with its level, a gun with its levels, or a stack
/// (shields, ultimates, endless tickets) with its count.
/// </summary>
public class ItemArchiveInfo
{
    #region 私有数据

    private uint mItemId;

    private uint mCount;

    private uint mCharacterLevel;

    private uint mLv_GunParam_1;

    private uint mLv_GunParam_2;

    private uint mLv_GunParam_3;

    #endregion

    #region 属性

    public uint pItemId { get { return mItemId; } set { mItemId = value; } }

    public uint pCount { get { return mCount; } set { mCount = value; } }

    /// <summary>
    /// Level of a character or a pet, from 1.
    /// </summary>
    public uint pCharacterLevel { get { return mCharacterLevel; } set { mCharacterLevel = value; } }

    /// <summary>
    /// A gun's damage level, from 1.
    /// </summary>
    public uint pLv_GunParam_1 { get { return mLv_GunParam_1; } set { mLv_GunParam_1 = value; } }

    /// <summary>
    /// A gun's fire interval level, from 1.
    /// </summary>
    public uint pLv_GunParam_2 { get { return mLv_GunParam_2; } set { mLv_GunParam_2 = value; } }

    /// <summary>
    /// A gun's fire level at the start of a battle, 1 to 3.
    /// </summary>
    public uint pLv_GunParam_3 { get { return mLv_GunParam_3; } set { mLv_GunParam_3 = value; } }

    #endregion
}
