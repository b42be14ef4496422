using System.Collections.Generic;

/// <summary>
/// A spawn rule: LogicGame copies mEnemy into play up to mMaxCnt times, one copy per
/// mIntervalTime, once the rules it waits on are cleared. A rule is cleared when it is done and
/// every enemy it spawned is dead.
/// </summary>
public class EnemyReadyRule
{
    #region 公有数据

    /// <summary>
    /// Template copied on every spawn; it never enters play itself. Null only for a placeholder
    /// rule that just waits on its stop list.
    /// </summary>
    public EnemyBase mEnemy;

    public int mMaxCnt;

    /// <summary>
    /// Copies spawned so far.
    /// </summary>
    public int mOutedCnt;

    /// <summary>
    /// Seconds between two spawns.
    /// </summary>
    public float mIntervalTime;

    /// <summary>
    /// Game time of the last spawn.
    /// </summary>
    public float mLastTime;

    /// <summary>
    /// Seconds to wait once the pre-clear rules are cleared (or, without any, from the rule's
    /// first chance to spawn).
    /// </summary>
    public float mWaitTime;

    public float mStartTime = 0f;

    public float mEndTime = float.MaxValue;

    public bool mIsDone;

    public bool mIsBoss;

    /// <summary>
    /// Every rule here must be cleared before this one spawns.
    /// </summary>
    public List<EnemyReadyRule> mPreClearRuleList = new List<EnemyReadyRule>();

    /// <summary>
    /// This rule runs alongside these and stops once all of them are cleared.
    /// </summary>
    public List<EnemyReadyRule> mPreClearRuleToStopList = new List<EnemyReadyRule>();

    /// <summary>
    /// The copies this rule has spawned.
    /// </summary>
    public List<EnemyBase> mEnemyActiveList = new List<EnemyBase>();

    #endregion

    #region 私有数据

    /// <summary>
    /// Game time at which the pre-clear rules were first seen cleared; below 0 until then.
    /// </summary>
    private float mPreRuleOKTime = -1f;

    #endregion

    #region 对外接口

    /// <summary>
    /// True once every pre-clear rule is cleared and mWaitTime has passed since then.
    /// </summary>
    public bool IsPreRuleOK()
    {
        if (mPreRuleOKTime < 0f)
        {
            if (!IsAllCleared(mPreClearRuleList))
            {
                return false;
            }
            mPreRuleOKTime = LogicGame.instance.pGameTimeElapse;
        }

        return LogicGame.instance.pGameTimeElapse - mPreRuleOKTime >= mWaitTime;
    }

    /// <summary>
    /// True when the stop list is not empty and all its rules are cleared. A rule without a stop
    /// list only ends by count.
    /// </summary>
    public bool IsPreRuleOKToStop()
    {
        if (mPreClearRuleToStopList.Count <= 0)
        {
            return false;
        }

        return IsAllCleared(mPreClearRuleToStopList);
    }

    public bool IsActiveEnemyAllDead()
    {
        for (int i = 0; i < mEnemyActiveList.Count; i++)
        {
            if (!mEnemyActiveList[i].pIsDead)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Done and all its enemies dead.
    /// </summary>
    public bool IsCleared()
    {
        return mIsDone && IsActiveEnemyAllDead();
    }

    #endregion

    #region 私有方法

    private static bool IsAllCleared(List<EnemyReadyRule> rules)
    {
        for (int i = 0; i < rules.Count; i++)
        {
            if (!rules[i].IsCleared())
            {
                return false;
            }
        }
        return true;
    }

    #endregion
}
