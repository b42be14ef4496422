/*
 * Provides the shared pet object: the constructor calls the virtual DoInit, which loads the
 * current pet's prefab from config with Resources.Load and scales it by 1.5. DoUpdate drifts the
 * pet along +z and tracks active time, and DoDestroy destroys the GameObject directly rather than
 * returning it to LogicGOCache. NewPetBase is the factory: it returns a PetA for item ids 40001 to
 * 40006 and null otherwise.
 */
using UnityEngine;

public class PetBase
{
    #region 构造方法

    /// <summary>
    /// 构造方法
    /// </summary>
    public PetBase()
    {
        // Calling a virtual method here means a subclass override runs before that subclass's own
        // constructor body.
        DoInit();
    }

    #endregion

    #region 私有数据

    /// <summary>
    /// GO信息
    /// </summary>
    private GOInfo mGOInfo;

    /// <summary>
    /// 活动时间
    /// </summary>
    private float mActiveTimeElapse;

    /// <summary>
    /// 是不是死亡
    /// </summary>
    private bool mIsDead;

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

    #endregion


    #region 虚方法

    /// <summary>
    /// 编辑器逻辑对象生成
    /// </summary>
    public virtual void DoInit()
    {
        // 默认参数初始化
        mActiveTimeElapse = 0;
        mIsDead = false;

        // 设置宠物属性

        ItemInfo pi = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId);

        // Without item info no object is created and pGOInfo stays null.
        if (pi != null)
        {
            // 根据ID生成资源
            pGOInfo = new GOInfo();
            // The prefab path comes from the pet config; the object is instantiated outside the
            // cache, which is why DoDestroy uses Object.Destroy.
            pGOInfo.mGO = Object.Instantiate(Resources.Load(pi.pPetCfg.pPrefabPath)) as GameObject;
            pGOInfo.mTrans = pGOInfo.mGO.transform;
            pGOInfo.mTrans.localScale = Vector3.one * 1.5f;
        }
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    /// <param name='deltaTime'>
    /// 间隔时间.
    /// </param>
    public virtual void DoUpdate(float deltaTime)
    {
        // Subclasses that call the base version get this 3 units/s forward drift on top of their
        // own movement.
        mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3f;

        // 活动时间
        mActiveTimeElapse += deltaTime;
    }

    /// <summary>
    /// 编辑器逻辑对象删除
    /// </summary>
    public virtual void DoDestroy()
    {
        // The null check plus the reset below make repeated DoDestroy calls do nothing.
        if (mGOInfo != null)
        {
            Object.Destroy(mGOInfo.mGO);
            mGOInfo = null;
        }
    }

    #endregion

    #region 静态方法

    public static PetBase NewPetBase()
    {
        ItemInfo itemInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId);

        // No item info for the current pet id means no pet at all.
        if (itemInfo == null)
        {
            return null;
        }
        PetBase pet = null;
        // All six known ids build the same PetA, whose behavior then varies by pet id; unknown ids
        // return null.
        switch (itemInfo.pItemId)
        {
            case 40001:
                pet = new PetA();
                break;
            case 40002:
                pet = new PetA();
                break;
            case 40003:
                pet = new PetA();
                break;
            case 40004:
                pet = new PetA();
                break;
            case 40005:
                pet = new PetA();
                break;
            case 40006:
                pet = new PetA();
                break;

            default:
                break;
        }

        return pet;
    }

    #endregion
}
