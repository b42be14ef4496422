using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of GameObjects keyed by resource id. Prefabs are loaded through Resources from the
/// id-to-path table Data/GOResources.txt. An object handed back with DelGOIns is deactivated and
/// handed out again, with the same GOInfo, for the next request of its id.
/// </summary>
public class LogicGOCache
{
    #region 单例

    private static volatile LogicGOCache mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicGOCache instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicGOCache();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region 私有数据

    /// <summary>
    /// 资源ID到预制路径
    /// </summary>
    private Dictionary<int, string> mResPathDict = new Dictionary<int, string>();

    /// <summary>
    /// Idle objects per resource id, waiting to be handed out again.
    /// </summary>
    private Dictionary<int, List<GOInfo>> mIdleDict = new Dictionary<int, List<GOInfo>>();

    /// <summary>
    /// 使用中的对象
    /// </summary>
    private List<GOInfo> mUsingList = new List<GOInfo>();

    #endregion

    #region 生命周期

    /// <summary>
    /// Reads the id-to-path table.
    /// </summary>
    public void DoInit()
    {
        mResPathDict.Clear();
        foreach (Dictionary<string, string> row in ItemSystem.ReadTable("GOResources.txt"))
        {
            mResPathDict[int.Parse(row["Id"])] = row["Path"];
        }
    }

    /// <summary>
    /// Counts down the timed objects and keeps followers on their targets. Objects whose time
    /// ran out go back to the pool.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        for (int i = mUsingList.Count - 1; i >= 0; i--)
        {
            GOInfo info = mUsingList[i];
            if (info.mFollowTrans != null)
            {
                info.mTrans.position = info.mFollowTrans.position;
            }
            if (info.mLiveTime > 0f)
            {
                info.mLiveTime -= deltaTime;
                if (info.mLiveTime <= 0f)
                {
                    DelGOIns(info);
                }
            }
        }
    }

    /// <summary>
    /// Takes back every object still handed out; they stay, deactivated, for the next battle.
    /// </summary>
    public void DoDestroy(bool bDestroyGO)
    {
        for (int i = mUsingList.Count - 1; i >= 0; i--)
        {
            DelGOIns(mUsingList[i]);
        }
    }

    #endregion

    #region 对象获取与回收

    /// <summary>
    /// Hands out an active object of the given id: an idle one of that id if there is one, else a
    /// new instance of its prefab. A liveTime above 0 returns it to the pool after that many
    /// seconds (see DoUpdate); -1 keeps it until DelGOIns. A follow transform keeps it on that
    /// transform's position while it is out.
    /// </summary>
    public GOInfo GetGOInfoIns(int resId, float liveTime = -1f, Transform followTrans = null, EFollowIgnore followIgnore = EFollowIgnore.NONE)
    {
        GOInfo info;
        List<GOInfo> idleList;
        if (mIdleDict.TryGetValue(resId, out idleList) && idleList.Count > 0)
        {
            info = idleList[idleList.Count - 1];
            idleList.RemoveAt(idleList.Count - 1);
        }
        else
        {
            info = new GOInfo();
            info.mGO = UnityEngine.Object.Instantiate(Resources.Load(mResPathDict[resId])) as GameObject;
            info.mTrans = info.mGO.transform;
            info.mGOResId = resId;
        }

        info.mLiveTime = liveTime;
        info.mFollowTrans = followTrans;
        if (followTrans != null)
        {
            info.mTrans.position = followTrans.position;
        }
        info.mGO.SetActive(true);
        mUsingList.Add(info);
        return info;
    }

    /// <summary>
    /// GetGOInfoIns for callers that only need the GameObject.
    /// </summary>
    public GameObject GetGOIns(int resId, float liveTime)
    {
        return GetGOInfoIns(resId, liveTime).mGO;
    }

    /// <summary>
    /// Deactivates a handed-out object and puts it back in its id's pool. An object that is not
    /// out (already returned, or not from this cache) is left alone, so it is never pooled twice.
    /// </summary>
    public void DelGOIns(GOInfo info)
    {
        if (!mUsingList.Remove(info))
        {
            return;
        }
        info.mGO.SetActive(false);
        info.mLiveTime = -1f;
        info.mFollowTrans = null;

        List<GOInfo> idleList;
        if (!mIdleDict.TryGetValue(info.mGOResId, out idleList))
        {
            idleList = new List<GOInfo>();
            mIdleDict[info.mGOResId] = idleList;
        }
        idleList.Add(info);
    }

    #endregion
}
