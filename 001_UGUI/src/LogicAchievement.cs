using System;
using System.Collections.Generic;

/// <summary>
/// Achievements (table Data/Achievements.txt). StarCnt and FinishMission are reported as totals
/// (all stars won, the furthest mission won), so the progress keeps the highest report; the
/// other types report what one battle added, so the progress adds up. An achievement finishes
/// when its progress reaches its target and stays finished. Progress lives in the save.
/// </summary>
public class LogicAchievement
{
    #region 单例

    private static volatile LogicAchievement mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicAchievement instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicAchievement();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region Data

    private class AchievementCfg
    {
        public uint mId;
        public EAchievementType mType;
        public uint mTarget;
    }

    private List<AchievementCfg> mAchievementCfgList = new List<AchievementCfg>();

    #endregion

    #region Life

    public void DoInit()
    {
        mAchievementCfgList.Clear();
        foreach (Dictionary<string, string> row in ItemSystem.ReadTable("Achievements.txt"))
        {
            AchievementCfg cfg = new AchievementCfg();
            cfg.mId = uint.Parse(row["Id"]);
            cfg.mType = (EAchievementType)Enum.Parse(typeof(EAchievementType), row["Type"]);
            cfg.mTarget = uint.Parse(row["Target"]);
            mAchievementCfgList.Add(cfg);
        }
    }

    #endregion

    #region Achievement

    public void CheckAndFinishAchievement(EAchievementType type, uint value, bool save)
    {
        bool isTotal = type == EAchievementType.StarCnt || type == EAchievementType.FinishMission;

        for (int i = 0; i < mAchievementCfgList.Count; i++)
        {
            AchievementCfg cfg = mAchievementCfgList[i];
            if (cfg.mType != type)
            {
                continue;
            }

            TaskArchiveInfo archive = PlayerArchiveMgr.instance.GetAchievementArchive(cfg.mId);
            if (archive.pIsDone)
            {
                continue;
            }

            if (isTotal)
            {
                archive.pProgress = Math.Max(archive.pProgress, value);
            }
            else
            {
                archive.pProgress += value;
            }

            if (archive.pProgress >= cfg.mTarget)
            {
                archive.pIsDone = true;
            }
        }

        if (save)
        {
            PlayerArchiveMgr.instance.Save();
        }
    }

    #endregion
}
