/// <summary>
/// Fires a volley of missiles once per second while the player drags and the character can fire,
/// then moves, collides and recycles every live missile each frame. The volley size, prefab, extra
/// damage and scale come from bulletParam arrays indexed by the current craft fire level minus one,
/// so that level must be at least 1 and within the arrays. Retired missiles go into
/// mBulletUnitCacheList and are reused only by a later volley whose level uses the same prefab id.
/// Each missile speeds up by a fixed factor per frame, hurts the first overlapping enemy it finds
/// and is then retired in the same frame.
/// </summary>
public class BulletMissile : BulletBase
{
    /// <summary>
    /// Stores the per-level table that DoUpdate reads on every volley.
    /// </summary>
    public BulletMissile(UnityEngine.Transform ownerTrans, BulletParam bulletParam) : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 4;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // The timer keeps counting down while the player is not dragging, so after a pause the
        // first volley fires on the first frame the drag resumes.
        mGenBulletTi -= deltaTime;
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag&&LogicGame.instance.pCharacter.IfCanFire())
        {
            // mFiring turns the start and stop callbacks into edge events. A frame spent only
            // waiting on the timer leaves it unchanged.
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }

            // Spawns bindCnt missiles for the current level. At fire level 1 this reads
            // bindCnt[0].
            for (var i = 0; i < bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1]; i++)
            {
                BulletUnit bullet = null;
                bool ifFindFromCache = false;
                // Searches the pool in order for a retired missile built from this level's prefab.
                // Pooled missiles of another prefab stay in the pool, and a miss creates a new
                // instance.
                for (int l_cacheIdx = 0; l_cacheIdx < mBulletUnitCacheList.Count; l_cacheIdx++)
                {
                    if (bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv-1] == mBulletUnitCacheList[l_cacheIdx].mGOInfo.mGOResId)
                    {
                        bullet = mBulletUnitCacheList[l_cacheIdx];
                        mBulletUnitCacheList.RemoveAt(l_cacheIdx);
                        ifFindFromCache = true;
                        break;
                    }
                }
                if (!ifFindFromCache)
                {
                    bullet = new BulletUnit();
                    bullet.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv-1]);
                }

                // Lifetime, size, damage and transform are reset here because a pooled missile
                // still carries its previous values.
                bullet.mLiveTime = 3.0f;
                bullet.mCollisionSize = .4f;
                // For example, base damage 10 and a fireDamage of 5 at this level give 10*2.5+5 =
                // 30.
                bullet.mDamage = LogicGame.instance.pBaseDamage*2.5f + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv-1];
                // Starts at the owner with its heading. The branches below then offset it 1.8
                // units (.9*2) sideways and turn it by ±4 degrees about its own y axis, depending
                // on bindCnt and i.
                bullet.mGOInfo.mTrans.position = pOwnerTrans.position;
                bullet.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                // Counts 1 to 6 each have a layout. Any other count leaves every missile at the
                // owner's position and heading.
                if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 1)
                {
                    if (i == 0)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 0, 0);
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 2)
                {
                    if (i == 0)
                    {
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left *.9f * 2;
                    }
                    else if (i == 1)
                    {
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 3)
                {
                    if (i == 0)
                    {
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position;
                    }
                    else if (i == 1)
                    {
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if (i == 2)
                    {
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 4)
                {
                    // With four missiles, two share each side and are splayed 4 degrees apart in
                    // opposite directions.
                    if (i == 0)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if (i == 1)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, -4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if(i == 2)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                    else if(i == 3)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, -4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                }else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 5)
                {
                    // With five missiles, one goes straight from the centre and the other four use
                    // the four-missile layout.
                    if (i == 0)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 0, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position;
                    }
                    else if (i == 1)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if(i == 2)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, -4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if(i == 3)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                    else if(i == 4)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, -4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                }else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 6)
                {
                    // With six missiles, each side gets three: one straight, one turned +4 degrees
                    // and one turned -4 degrees.
                    if (i == 0)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 0, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if (i == 1)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if(i == 2)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, -4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * .9f * 2;
                    }
                    else if(i == 3)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 0, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                    else if(i == 4)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, 4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                    else if(i == 5)
                    {
                        bullet.mGOInfo.mTrans.Rotate(0, -4, 0);
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * .9f * 2;
                    }
                }
                // For example, a bulletScale of 1.5 gives a uniform scale of 1.2.
                bullet.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(.8f, .8f, .8f) * bulletParam.bulletScale[
                    LogicGame.instance.pCurCraftFireLv - 1];
                // Speed starts low and grows by 9% each frame in the update loop below.
                bullet.mSpeed = 1f;
                bullet.mBulletTypeId = mBulletTypeId;
                // Random.Range with int arguments excludes the upper bound, so this picks 0 or 1.
                // The child model then spins 10 degrees per frame one way or the other.
                int l_tmpRand = UnityEngine.Random.Range(0, 2);
                if (l_tmpRand == 0)
                {
                    bullet.mRandomRotation = new UnityEngine.Vector3(0, -10, 0);
                }
                else
                {
                    bullet.mRandomRotation = new UnityEngine.Vector3(0, 10, 0);
                }
                
                mBulletUnitList.Add(bullet);
            }
            
            mGenBulletTi = 1f;
        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            if (mFiring)
            {
                mFiring = false;
                OnStopFire();
            }
        }

        // Walking backwards lets RemoveAt(i) retire a missile without shifting the ones still to
        // be visited.
        for (int i = mBulletUnitList.Count - 1; i >= 0; i--)
        {
            var bullet = mBulletUnitList[i];
            // Two motions add up: a world +z drift of 3 units per second, and travel along the
            // missile's own heading at mSpeed.
            bullet.mGOInfo.mTrans.position += UnityEngine.Vector3.forward * deltaTime * 3f;
            // Growth is per frame, not per second. After 10 frames the speed is about 1.09^10 ≈
            // 2.37, so the acceleration depends on frame rate.
            bullet.mSpeed *= 1.09f;
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * bullet.mSpeed * deltaTime;

            // Spins only the first child, leaving the root's heading untouched, since that heading
            // drives movement.
            bullet.mGOInfo.mTrans.GetChild(0).Rotate(bullet.mRandomRotation);
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0 ; j--)
            {
                var enemy = LogicGame.instance.mEnemyActiveList[j];
                if (enemy.pIsDead||!enemy.IfCanHurt())
                {
                    continue;
                }
                if (bullet.mTarget==null)
                {
                    bullet.mTarget = enemy.pGOInfo.mTrans;
                }
                // The overlap test is axis-aligned on x and z and ignores y. With sizes .4 and .6,
                // the missile hits when both |dz| and |dx| are at most 1.0.
                if (UnityEngine.Mathf.Abs(bullet.mGOInfo.mTrans.position.z - enemy.pGOInfo.mTrans.position.z) >
                    bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }
                if (UnityEngine.Mathf.Abs(bullet.mGOInfo.mTrans.position.x - enemy.pGOInfo.mTrans.position.x) >bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }
                // A missile hurts one enemy at most. Its lifetime drops to zero and the break ends
                // the scan, so the decrement below retires it this frame.
                enemy.OnHurt(bullet, 0);
                bullet.mLiveTime = 0;
                break;
            }

            // Missiles past the top edge are retired the same way.
            if (bullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                bullet.mLiveTime = 0;
            }
            bullet.mLiveTime -= deltaTime;
            // A missile left at exactly zero after the decrement (a deltaTime of zero) waits one
            // more frame before retiring.
            if (bullet.mLiveTime < 0)
            {
                // Retired missiles are parked 1000 units up rather than destroyed, so the pool can
                // hand them out again.
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bullet);
                bullet.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000;
            }
        }
    }
}
