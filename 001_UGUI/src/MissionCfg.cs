using System.Collections.Generic;

/// <summary>
/// A mission: its look, its awards and the enemy rows AddEnemyReady turns into spawn rules.
/// </summary>
public class MissionCfg
{
    #region 私有数据

    private int mMissionShowId;

    private bool mIsBoss;

    private float mHurtParam;

    private uint mFirstPassAwardCoin;

    private uint mFirstPassAwardCrystal;

    private uint mFirstPassAwardFragment;

    private uint mCommonAwardCoin;

    private uint mCommonAwardCrystal;

    private List<MissionEnemyCfg> mEnemyList = new List<MissionEnemyCfg>();

    #endregion

    #region 属性

    /// <summary>
    /// Scene look of the mission; it also picks the music.
    /// </summary>
    public int pMissionShowId { get { return mMissionShowId; } set { mMissionShowId = value; } }

    public bool pIsBoss { get { return mIsBoss; } set { mIsBoss = value; } }

    /// <summary>
    /// Damage an enemy shot or body deals to the player in this mission.
    /// </summary>
    public float pHurtParam { get { return mHurtParam; } set { mHurtParam = value; } }

    /// <summary>
    /// Paid by the first win.
    /// </summary>
    public uint pFirstPassAwardCoin { get { return mFirstPassAwardCoin; } set { mFirstPassAwardCoin = value; } }

    public uint pFirstPassAwardCrystal { get { return mFirstPassAwardCrystal; } set { mFirstPassAwardCrystal = value; } }

    public uint pFirstPassAwardFragment { get { return mFirstPassAwardFragment; } set { mFirstPassAwardFragment = value; } }

    /// <summary>
    /// Paid by every later win.
    /// </summary>
    public uint pCommonAwardCoin { get { return mCommonAwardCoin; } set { mCommonAwardCoin = value; } }

    public uint pCommonAwardCrystal { get { return mCommonAwardCrystal; } set { mCommonAwardCrystal = value; } }

    /// <summary>
    /// The spawn rows in file order; each row is one rule.
    /// </summary>
    public List<MissionEnemyCfg> pEnemyList { get { return mEnemyList; } }

    #endregion
}
