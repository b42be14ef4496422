/// <summary>
/// The pet page is locked until mission 6 is unlocked; FinishMission unlocks it when the
/// mission opens.
/// </summary>
public class LogicPet
{
    #region 单例

    private static volatile LogicPet mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicPet instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicPet();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    public const uint UNLOCK_MISSION = 6;

    private bool mIsLockPetSystem = true;

    public bool pIsLockPetSystem { get { return mIsLockPetSystem; } set { mIsLockPetSystem = value; } }

    /// <summary>
    /// Reads the lock from the save: unlocked once mission 6 is.
    /// </summary>
    public void DoInit()
    {
        MissionArchiveInfo missionArchive = PlayerArchiveMgr.instance.GetMissionArchive(UNLOCK_MISSION);
        mIsLockPetSystem = missionArchive == null || missionArchive.pIsLock != 0;
    }
}
