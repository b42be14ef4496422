using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A weapon: one emitter of the craft's gun or of a pet. Each subclass fires, moves, hits and
/// recycles its own units in DoUpdate; the base holds the shared fire state, the unit pools and
/// the gun sound.
/// </summary>
public class BulletBase
{
    #region 构造方法

    /// <summary>
    /// Nobody calls DoInit on a weapon, so the constructor does. Being virtual, this runs the
    /// derived DoInit before the derived constructor body runs.
    /// </summary>
    public BulletBase(Transform ownerTrans)
    {
        mOwnerTrans = ownerTrans;
        mInsId = ++sInsIdSeed;

        DoInit();
    }

    #endregion

    #region 私有数据

    /// <summary>
    /// Instance ids start at 1; 0 means "no weapon" to its holders.
    /// </summary>
    private static int sInsIdSeed = 0;

    private int mInsId;

    private Transform mOwnerTrans;

    #endregion

    #region 子类数据

    /// <summary>
    /// Per-level tables of a gun weapon; set in the subclass constructor body.
    /// </summary>
    public BulletParam bulletParam;

    /// <summary>
    /// Live units.
    /// </summary>
    protected List<BulletUnit> mBulletUnitList;

    /// <summary>
    /// Recycled units, parked or hidden by the subclass.
    /// </summary>
    protected List<BulletUnit> mBulletUnitCacheList;

    protected int mBulletTypeId;

    /// <summary>
    /// Time left until the next shot.
    /// </summary>
    protected float mGenBulletTi;

    /// <summary>
    /// Time left until the gun point moves on.
    /// </summary>
    protected float mChangeGPIdxTi;

    protected int mGunPointIdx;

    /// <summary>
    /// Set on the idle to firing edge, cleared on the way back.
    /// </summary>
    protected bool mFiring;

    /// <summary>
    /// Looping gun sound, or null for a silent weapon.
    /// </summary>
    protected SoundObj mGunSound;

    /// <summary>
    /// Pet weapons: seconds between shots.
    /// </summary>
    protected float baseBetween;

    /// <summary>
    /// Pet weapons: damage multiplier.
    /// </summary>
    protected float mDamageMul;

    #endregion

    #region 公有属性

    public int pInsId
    {
        get { return mInsId; }
    }

    public Transform pOwnerTrans
    {
        get { return mOwnerTrans; }
        set { mOwnerTrans = value; }
    }

    #endregion

    #region 虚方法

    /// <summary>
    /// The shared fire state and the pools; subclasses call it first, then set their type id.
    /// </summary>
    public virtual void DoInit()
    {
        mBulletUnitList = new List<BulletUnit>();
        mBulletUnitCacheList = new List<BulletUnit>();

        mBulletTypeId = 0;
        mGenBulletTi = 0f;
        mChangeGPIdxTi = 0f;
        mGunPointIdx = 0;
        mFiring = false;
        mGunSound = null;
        mDamageMul = 1f;
    }

    /// <summary>
    /// Subclasses do the whole per-unit cycle themselves.
    /// </summary>
    public virtual void DoUpdate(float deltaTime)
    {
    }

    public virtual void OnCraftFireLvlChange(uint oldLvl, uint curLvl)
    {
    }

    #endregion

    #region 对外接口

    public void OnStartFire()
    {
        if (mGunSound != null)
        {
            mGunSound.Play();
        }
    }

    public void OnStopFire()
    {
        mFiring = false;
        if (mGunSound != null)
        {
            mGunSound.Stop();
        }
    }

    /// <summary>
    /// Stops the sound and gives every unit back; a second call finds nothing left to do.
    /// </summary>
    public void DoDestroy()
    {
        if (mGunSound != null)
        {
            mGunSound.Destroy();
            mGunSound = null;
        }

        mFiring = false;

        DestroyUnits(mBulletUnitList);
        DestroyUnits(mBulletUnitCacheList);
    }

    #endregion

    #region 私有方法

    private void DestroyUnits(List<BulletUnit> units)
    {
        for (int i = 0; i < units.Count; i++)
        {
            BulletUnit unit = units[i];
            if (unit.mGOInfo != null)
            {
                LogicGOCache.instance.DelGOIns(unit.mGOInfo);
                unit.mGOInfo = null;
            }

            // The laser's hit effect is instantiated outside the cache.
            if (unit.mJizhongGOInfo != null)
            {
                if (unit.mJizhongGOInfo.mGO != null)
                {
                    Object.Destroy(unit.mJizhongGOInfo.mGO);
                }
                unit.mJizhongGOInfo = null;
            }
        }
        units.Clear();
    }

    #endregion
}
