using UnityEngine;

/// <summary>
/// A GameObject with its cached transform and effect handle. Objects from LogicGOCache keep the
/// same GOInfo for their whole life, so whatever a user caches on it (mPS) survives reuse.
/// </summary>
public class GOInfo
{
    #region 公有数据

    /// <summary>
    /// 游戏对象
    /// </summary>
    public GameObject mGO;

    /// <summary>
    /// 变换
    /// </summary>
    public Transform mTrans;

    /// <summary>
    /// Effect handle cached by its user on first use.
    /// </summary>
    public ParticleSystem mPS;

    /// <summary>
    /// 资源ID
    /// </summary>
    public int mGOResId;

    /// <summary>
    /// Seconds left before LogicGOCache takes the object back; -1 (or any value not above 0)
    /// keeps it until DelGOIns.
    /// </summary>
    public float mLiveTime = -1f;

    /// <summary>
    /// Transform the object is kept on while handed out, or null.
    /// </summary>
    public Transform mFollowTrans;

    #endregion
}
