using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One projectile or beam of a weapon. The weapon moves, hits and recycles it.
/// </summary>
public class BulletUnit
{
    public GOInfo mGOInfo;

    /// <summary>
    /// Below 0 the weapon recycles the unit.
    /// </summary>
    public float mLiveTime;

    public float mCollisionSize;

    public float mDamage;

    public int mBulletTypeId;

    /// <summary>
    /// Slot or role inside a volley.
    /// </summary>
    public int flag;

    /// <summary>
    /// Target of homing and splitting units.
    /// </summary>
    public EnemyBase mEnemy;

    /// <summary>
    /// Instance ids of the enemies this unit has already hit.
    /// </summary>
    public List<int> mHitEnemyIdList;

    /// <summary>
    /// Per-frame spin of the unit's first child.
    /// </summary>
    public Vector3 mRandomRotation;

    public float mSpeed;

    public float randomParam;

    /// <summary>
    /// Laser: time left until the beam hurts its target again.
    /// </summary>
    public float mHurtTi;

    /// <summary>
    /// Laser: beam length along its forward.
    /// </summary>
    public float mLaserZLen;

    /// <summary>
    /// Laser: hit effect at the beam's end.
    /// </summary>
    public GOInfo mJizhongGOInfo;

    public Transform mTarget;

    public Vector3 mTargetForward;

    public BulletUnit()
    {
        mHitEnemyIdList = new List<int>();
    }
}
