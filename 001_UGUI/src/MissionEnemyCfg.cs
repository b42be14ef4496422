/// <summary>
/// One spawn row of a mission: the enemy (its code and constructor arguments) and the
/// EnemyReadyRule settings. Rules refer to each other by mRuleId within the mission.
/// </summary>
public class MissionEnemyCfg
{
    #region 公有数据

    /// <summary>
    /// Number of the row within its mission, used by mPreRuleIds and mStopRuleIds.
    /// </summary>
    public int mRuleId;

    /// <summary>
    /// Enemy class name without "Enemy": L1, L2, M1, M6, LittleBoss, G3...
    /// </summary>
    public string mEnemyCode;

    /// <summary>
    /// Constructor arguments; each enemy class takes the ones its constructor names.
    /// </summary>
    public int mLv;

    public int mBehavior;

    /// <summary>
    /// Screen cell of entry (7 columns by 9 rows, see LogicGame.GetPostionByScreenXY).
    /// </summary>
    public int mBeginPosX;

    public int mBeginPosY;

    public float mTurnToward;

    public float mHP;

    public float mModelScale;

    public float mMoveSpeedMul;

    public float mBltTiMul;

    /// <summary>
    /// The enemy's own ifBoss argument.
    /// </summary>
    public bool mIfBoss;

    /// <summary>
    /// EnemyReadyRule.mIsBoss: the mission is won once these rules' enemies are dead.
    /// </summary>
    public bool mIsBossRule;

    /// <summary>
    /// EnemyReadyRule.mMaxCnt.
    /// </summary>
    public int mMaxCnt;

    /// <summary>
    /// EnemyReadyRule.mIntervalTime.
    /// </summary>
    public float mIntervalTime;

    /// <summary>
    /// EnemyReadyRule.mWaitTime.
    /// </summary>
    public float mWaitTime;

    /// <summary>
    /// EnemyReadyRule.mStartTime.
    /// </summary>
    public float mStartTime;

    /// <summary>
    /// Rules of the same mission that go into mPreClearRuleList.
    /// </summary>
    public int[] mPreRuleIds;

    /// <summary>
    /// Rules of the same mission that go into mPreClearRuleToStopList.
    /// </summary>
    public int[] mStopRuleIds;

    #endregion
}
