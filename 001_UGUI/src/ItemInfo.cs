/// <summary>
/// One item of the item config: its id, shown name and icon, and the config of its kind. Only the
/// config matching the item's kind is set; the others stay null.
/// </summary>
public class ItemInfo
{
    #region 私有数据

    private uint mItemId;

    private string mRealName;

    private string mIconPath;

    private CharacterCfg mCharacterCfg;

    private GunCfg mGunCfg;

    private MissionCfg mMissionCfg;

    private SkillCfg mSkillCfg;

    private PetCfg mPetCfg;

    #endregion

    #region 属性

    /// <summary>
    /// Item id. A mission's id is its number, so id + 1 is the next mission.
    /// </summary>
    public uint pItemId { get { return mItemId; } set { mItemId = value; } }

    public string pRealName { get { return mRealName; } set { mRealName = value; } }

    /// <summary>
    /// Sprite path of the icon.
    /// </summary>
    public string pIconPath { get { return mIconPath; } set { mIconPath = value; } }

    public CharacterCfg pCharacterCfg { get { return mCharacterCfg; } set { mCharacterCfg = value; } }

    public GunCfg pGunCfg { get { return mGunCfg; } set { mGunCfg = value; } }

    public MissionCfg pMissionCfg { get { return mMissionCfg; } set { mMissionCfg = value; } }

    public SkillCfg pSkillCfg { get { return mSkillCfg; } set { mSkillCfg = value; } }

    public PetCfg pPetCfg { get { return mPetCfg; } set { mPetCfg = value; } }

    #endregion
}
