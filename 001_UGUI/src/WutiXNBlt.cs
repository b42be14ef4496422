/*
 * Drives one piercing projectile that flies along its facing at 50 units per second. It damages
 * each live, hurtable enemy it overlaps, at most once per enemy, and ends only when it leaves the
 * field.
 */
using System.Collections.Generic;
using UnityEngine;

public class WutiXNBlt : WutiBase
{
    private float mSpeed = 50f;

    private float mCollisionSize = 1f;

    private float mDamage = 100f;

    /// <summary>
    /// Instance ids of enemies already damaged. Entries are never removed, which keeps an enemy
    /// from being hit again while it stays inside the box.
    /// </summary>
    private List<int> mHurtEnemyList = new List<int> ();

    public WutiXNBlt()
    {
        pId = 8;
    }

    /// <summary>
    /// Declared here, so code typed as WutiXNBlt reads mCollisionSize, while a WutiBase reference
    /// reaches the inherited pCollisionSize instead.
    /// </summary>
    public float pCollisionSize
    {
        get { return mCollisionSize; }
        set { mCollisionSize = value; }
    }

    public float pDamage
    {
        get { return mDamage; }
        set { mDamage = value; }
    }

    public override void DoInit(int goId)
    {
        base.DoInit (goId);

        if (null == this.pGOInfo)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns (goId);
        }
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);
        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mSpeed;

        if (pGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z + 1f ||
            pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 1f)
        {
            pIsDead = true;

            DoDestroy ();
        }
        else
        {
            for (int i = LogicGame.instance.mEnemyActiveList.Count - 1; i >= 0; i--)
            {
                EnemyBase enemy = LogicGame.instance.mEnemyActiveList[i];
                if (!enemy.pIsDead && enemy.IfCanHurt () && !mHurtEnemyList.Contains (enemy.pInsId))
                {
                    // The box test checks x and z separately. With mCollisionSize 1 and an enemy
                    // size of 0.5, the enemy counts as hit within 1.5 units on both axes.
                    if (Mathf.Abs (pGOInfo.mTrans.position.z - enemy.pGOInfo.mTrans.position.z) <= (mCollisionSize + enemy.pCollisionSize))
                    {
                        if (Mathf.Abs (pGOInfo.mTrans.position.x - enemy.pGOInfo.mTrans.position.x) <= (mCollisionSize + enemy.pCollisionSize))
                        {
                            BulletUnit bulletUnit = new BulletUnit ();
                            bulletUnit.mGOInfo = pGOInfo;
                            bulletUnit.mDamage = pDamage;
                            enemy.OnHurt (bulletUnit);
                            mHurtEnemyList.Add (enemy.pInsId);
                        }
                    }
                }
            }
        }
    }
}
