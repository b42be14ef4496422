/// <summary>
/// The skill page (the tech upgrades) is locked until mission 11 is unlocked; FinishMission unlocks it when the
/// mission opens.
/// </summary>
public class LogicSkill
{
    #region 单例

    private static volatile LogicSkill mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicSkill instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicSkill();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    public const uint UNLOCK_MISSION = 11;

    private bool mIsLockSkillSystem = true;

    public bool pIsLockSkillSystem { get { return mIsLockSkillSystem; } set { mIsLockSkillSystem = value; } }

    /// <summary>
    /// Reads the lock from the save: unlocked once mission 11 is.
    /// </summary>
    public void DoInit()
    {
        MissionArchiveInfo missionArchive = PlayerArchiveMgr.instance.GetMissionArchive(UNLOCK_MISSION);
        mIsLockSkillSystem = missionArchive == null || missionArchive.pIsLock != 0;
    }
}
