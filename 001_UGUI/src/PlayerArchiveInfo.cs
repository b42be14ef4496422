using System.Collections.Generic;

/// <summary>
/// Everything the save holds: currencies, choices, counters, flags, endless records, and the
/// owned items, missions, skills, daily tasks and achievements by id. PlayerArchiveMgr reads and
/// writes it; every simple property is one "Name=value" line of the save (name without the p).
/// </summary>
public class PlayerArchiveInfo
{
    #region 私有数据

    private uint mCoin;

    private uint mDiamond;

    private uint mCrystal;

    private uint mMonsterSoul;

    private uint mChest;

    private uint mGunFragment;

    private uint mCurCharacterId;

    private uint mCurGunId;

    private uint mCurPetId;

    private uint mMissionPlayAccCnt;

    private uint mMissionWinAccCnt;

    private uint mMissionPlaySecAccCnt;

    private uint mEndlessPlayAccCnt;

    private uint mEndlessPlaySecAccCnt;

    private bool mIsFirstInGame;

    private bool mIsFirstGunProbation;

    private bool mIsObtainRatingReward;

    private bool mIsOpenMusic;

    private byte mIsInPetPageEver;

    private byte mIsInSkillPageEver;

    private byte mIsInEndlessPageEver;

    private byte mMap1UnLock;

    private byte mMap2UnLock;

    private byte mMap3UnLock;

    private uint mMap1BestScore;

    private uint mMap2BestScore;

    private uint mMap3BestScore;

    private uint mMap1BestRound;

    private uint mMap2BestRound;

    private uint mMap3BestRound;

    private uint mMaxEndlessCnt;

    private System.DateTime mTiDateSnap;

    private System.DateTime mTaskDateSnap;

    private Dictionary<uint, ItemArchiveInfo> mItemDict = new Dictionary<uint, ItemArchiveInfo>();

    private Dictionary<uint, MissionArchiveInfo> mMissionDict = new Dictionary<uint, MissionArchiveInfo>();

    private Dictionary<uint, SkillArchiveInfo> mSkillDict = new Dictionary<uint, SkillArchiveInfo>();

    private Dictionary<uint, TaskArchiveInfo> mTaskDict = new Dictionary<uint, TaskArchiveInfo>();

    private Dictionary<uint, TaskArchiveInfo> mAchievementDict = new Dictionary<uint, TaskArchiveInfo>();

    #endregion

    #region 属性

    public uint pCoin { get { return mCoin; } set { mCoin = value; } }

    public uint pDiamond { get { return mDiamond; } set { mDiamond = value; } }

    public uint pCrystal { get { return mCrystal; } set { mCrystal = value; } }

    /// <summary>
    /// Score collected in battles.
    /// </summary>
    public uint pMonsterSoul { get { return mMonsterSoul; } set { mMonsterSoul = value; } }

    public uint pChest { get { return mChest; } set { mChest = value; } }

    public uint pGunFragment { get { return mGunFragment; } set { mGunFragment = value; } }

    public uint pCurCharacterId { get { return mCurCharacterId; } set { mCurCharacterId = value; } }

    /// <summary>
    /// A trial gun's id while one is lent for a battle.
    /// </summary>
    public uint pCurGunId { get { return mCurGunId; } set { mCurGunId = value; } }

    /// <summary>
    /// 0 for none.
    /// </summary>
    public uint pCurPetId { get { return mCurPetId; } set { mCurPetId = value; } }

    /// <summary>
    /// Mission starts, restarts included.
    /// </summary>
    public uint pMissionPlayAccCnt { get { return mMissionPlayAccCnt; } set { mMissionPlayAccCnt = value; } }

    public uint pMissionWinAccCnt { get { return mMissionWinAccCnt; } set { mMissionWinAccCnt = value; } }

    /// <summary>
    /// Seconds played in missions.
    /// </summary>
    public uint pMissionPlaySecAccCnt { get { return mMissionPlaySecAccCnt; } set { mMissionPlaySecAccCnt = value; } }

    public uint pEndlessPlayAccCnt { get { return mEndlessPlayAccCnt; } set { mEndlessPlayAccCnt = value; } }

    public uint pEndlessPlaySecAccCnt { get { return mEndlessPlaySecAccCnt; } set { mEndlessPlaySecAccCnt = value; } }

    /// <summary>
    /// True until the first battle's teaching ends.
    /// </summary>
    public bool pIsFirstInGame { get { return mIsFirstInGame; } set { mIsFirstInGame = value; } }

    /// <summary>
    /// True once the trial gun was lent.
    /// </summary>
    public bool pIsFirstGunProbation { get { return mIsFirstGunProbation; } set { mIsFirstGunProbation = value; } }

    public bool pIsObtainRatingReward { get { return mIsObtainRatingReward; } set { mIsObtainRatingReward = value; } }

    public bool pIsOpenMusic { get { return mIsOpenMusic; } set { mIsOpenMusic = value; } }

    /// <summary>
    /// 0 until the page is first opened after its unlock.
    /// </summary>
    public byte pIsInPetPageEver { get { return mIsInPetPageEver; } set { mIsInPetPageEver = value; } }

    public byte pIsInSkillPageEver { get { return mIsInSkillPageEver; } set { mIsInSkillPageEver = value; } }

    public byte pIsInEndlessPageEver { get { return mIsInEndlessPageEver; } set { mIsInEndlessPageEver = value; } }

    /// <summary>
    /// Nonzero once the map is open.
    /// </summary>
    public byte pMap1UnLock { get { return mMap1UnLock; } set { mMap1UnLock = value; } }

    public byte pMap2UnLock { get { return mMap2UnLock; } set { mMap2UnLock = value; } }

    public byte pMap3UnLock { get { return mMap3UnLock; } set { mMap3UnLock = value; } }

    public uint pMap1BestScore { get { return mMap1BestScore; } set { mMap1BestScore = value; } }

    public uint pMap2BestScore { get { return mMap2BestScore; } set { mMap2BestScore = value; } }

    public uint pMap3BestScore { get { return mMap3BestScore; } set { mMap3BestScore = value; } }

    /// <summary>
    /// Best wave reached.
    /// </summary>
    public uint pMap1BestRound { get { return mMap1BestRound; } set { mMap1BestRound = value; } }

    public uint pMap2BestRound { get { return mMap2BestRound; } set { mMap2BestRound = value; } }

    public uint pMap3BestRound { get { return mMap3BestRound; } set { mMap3BestRound = value; } }

    /// <summary>
    /// Most endless tickets a top-up fills to.
    /// </summary>
    public uint pMaxEndlessCnt { get { return mMaxEndlessCnt; } set { mMaxEndlessCnt = value; } }

    /// <summary>
    /// When the daily tasks were last counted.
    /// </summary>
    public System.DateTime pTiDateSnap { get { return mTiDateSnap; } set { mTiDateSnap = value; } }

    /// <summary>
    /// The day the entries of pTaskDict belong to (see PlayerArchiveMgr.InitTaskArchiveDict).
    /// </summary>
    public System.DateTime pTaskDateSnap { get { return mTaskDateSnap; } set { mTaskDateSnap = value; } }

    /// <summary>
    /// Owned items by item id.
    /// </summary>
    public Dictionary<uint, ItemArchiveInfo> pItemDict { get { return mItemDict; } }

    /// <summary>
    /// Every mission of the config by id, locked or not.
    /// </summary>
    public Dictionary<uint, MissionArchiveInfo> pMissionDict { get { return mMissionDict; } }

    /// <summary>
    /// Skills by id.
    /// </summary>
    public Dictionary<uint, SkillArchiveInfo> pSkillDict { get { return mSkillDict; } }

    /// <summary>
    /// Today's daily tasks by task id.
    /// </summary>
    public Dictionary<uint, TaskArchiveInfo> pTaskDict { get { return mTaskDict; } }

    /// <summary>
    /// Achievements by achievement id.
    /// </summary>
    public Dictionary<uint, TaskArchiveInfo> pAchievementDict { get { return mAchievementDict; } }

    #endregion
}
