/*
 * Loads the task table once in DoInit, then each CheckAndFinishTask call walks every loaded task
 * of the reported type and updates its save record from PlayerArchiveMgr, saving afterwards only
 * when asked. DoInit must run before any report, or nothing matches.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Daily tasks (table Data/Tasks.txt). Each report adds to the progress of the unfinished tasks
/// of its type; a task finishes when its progress reaches its target. Progress lives in the save
/// and starts again each day (PlayerArchiveMgr.InitTaskArchiveDict).
/// </summary>
public class LogicTask
{
    #region 单例

    private static volatile LogicTask mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicTask instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicTask();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region Data

    private class TaskCfg
    {
        public uint mId;
        public EDailyTaskType mType;
        public uint mTarget;
    }

    private List<TaskCfg> mTaskCfgList = new List<TaskCfg>();

    #endregion

    #region Life

    public void DoInit()
    {
        // Clearing first makes a second DoInit reload the table instead of doubling each task.
        mTaskCfgList.Clear();
        foreach (Dictionary<string, string> row in ItemSystem.ReadTable("Tasks.txt"))
        {
            TaskCfg cfg = new TaskCfg();
            cfg.mId = uint.Parse(row["Id"]);
            // Enum.Parse and uint.Parse throw on a name or number the row does not hold.
            cfg.mType = (EDailyTaskType)Enum.Parse(typeof(EDailyTaskType), row["Type"]);
            cfg.mTarget = uint.Parse(row["Target"]);
            mTaskCfgList.Add(cfg);
        }
    }

    #endregion

    #region Task

    /// <summary>
    /// Passing save as false lets a caller make several reports and save once.
    /// </summary>
    public void CheckAndFinishTask(EDailyTaskType type, uint value, bool save)
    {
        for (int i = 0; i < mTaskCfgList.Count; i++)
        {
            TaskCfg cfg = mTaskCfgList[i];
            if (cfg.mType != type)
            {
                continue;
            }

            TaskArchiveInfo archive = PlayerArchiveMgr.instance.GetTaskArchive(cfg.mId);
            // A finished task keeps its progress: with target 5, progress 3 and value 4, it
            // becomes 7 and done, and later reports leave it at 7.
            if (archive.pIsDone)
            {
                continue;
            }

            archive.pProgress += value;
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
