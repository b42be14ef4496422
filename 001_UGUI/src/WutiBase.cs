using UnityEngine;

/// <summary>
/// 掉落物逻辑
/// </summary>
public class WutiBase
{
	#region 构造方法

	/// <summary>
	/// 构造方法
	/// </summary>
	public WutiBase()
    {

	}

	#endregion

	#region 私有数据

	/// <summary>
	/// GO信息
	/// </summary>
	private GOInfo mGOInfo;

    /// <summary>
    /// 掉落物ID
    /// </summary>
    private int mId;

	/// <summary>
	/// 活动时间
	/// </summary>
	private float mActiveTimeElapse;

	/// <summary>
	/// 是不是死亡
	/// </summary>
	private bool mIsDead;

    /// <summary>
    /// 旋转角度
    /// </summary>
    private Vector3 mRandomRotation;

	#endregion

	#region 公有属性

	/// <summary>
	/// GO信息
	/// </summary>
	public GOInfo pGOInfo
    {
		get { return mGOInfo; }
		set { mGOInfo = value; }
	}

    /// <summary>
    /// 掉落物ID
    /// </summary>
    public int pId
    {
        get { return mId; }
        set { mId = value; }
    }

	/// <summary>
	/// 活动时间
	/// </summary>
	public float pActiveTimeElapse
    {
		get { return mActiveTimeElapse; }
		set { mActiveTimeElapse = value; }
	}

	/// <summary>
	/// 是不是死亡
	/// </summary>
	public bool pIsDead
    {
		get { return mIsDead; }
		set { mIsDead = value; }
	}

    /// <summary>
    /// 旋转角度
    /// </summary>
    public Vector3 pRandomRotation
    {
        get { return mRandomRotation; }
        set { mRandomRotation = value; }
    }

    /// <summary>
    /// 碰撞体积
    /// </summary>
    private float mCollisionSize;

    /// <summary>
    /// 碰撞体积
    /// </summary>
    public float pCollisionSize
    {
        get { return mCollisionSize; }
        set { mCollisionSize = value; }
    }

	#endregion

	#region 虚方法

	/// <summary>
	/// 编辑器逻辑对象生成
	/// </summary>
	/// <param name='goId'>
	/// Go id.
	/// </param>
	public virtual void DoInit(int goId)
    {
		// 默认参数初始化
		mActiveTimeElapse = 0;
		mIsDead = false;
	}

	/// <summary>
    /// 每帧更新
	/// </summary>
	/// <param name='deltaTime'>
	/// 间隔时间.
	/// </param>
	public virtual void DoUpdate(float deltaTime)
    {
        // Every drop drifts forward at 3 units per second unless a subclass moves it further.
        mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3;

		// 活动时间
		mActiveTimeElapse += deltaTime;
	}

	/// <summary>
	/// 编辑器逻辑对象删除
	/// </summary>
	public virtual void DoDestroy()
    {
		// GOs come from and go back to LogicGOCache; nulling the field makes a second call do
		// nothing.
		if (mGOInfo != null) 
        {
			LogicGOCache.instance.DelGOIns(mGOInfo);
			mGOInfo = null;
		}
	}

	#endregion
}
