/*
 * Drives one homing enemy projectile in three stages. It steers toward the character while it is
 * still more than 2 units away in z on the side it started from, then swings sideways for one
 * second, then flies straight. DoInit resets the speed and the side check, so a pSpeed value only
 * holds if it is set after DoInit. A child named rotaR, rotaF or rotaRandom is spun on every
 * update. Contact hurts the character, and during the defense skill a bullet within 5.3 units
 * becomes a homing coin instead.
 */
using UnityEngine;

public class WutiEnemyTMBlt : WutiBase
{
    private float mSpeed;

    private bool bFinishTrace;

    private float mRotateSpeed;

    private float mRotateTime;

    /// <summary>
    /// mZUp records, once on the first update, whether the bullet began above the character in z;
    /// mWasSetZUp makes that check run only once.
    /// </summary>
    private bool mWasSetZUp;
    private bool mZUp;

    public WutiEnemyTMBlt()
    {
        pId = 4;
    }

    public float pSpeed
    {
        set { mSpeed = value; }
    }

    public override void DoInit(int goId)
    {
        base.DoInit (goId);

        if (null == this.pGOInfo)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns (goId);
        }

        mSpeed = 11f;

        mWasSetZUp = false;

        pRandomRotation = new Vector3 (Random.Range (0f, 10f), Random.Range (5f, 15f), Random.Range (0f, 10f));
        pCollisionSize = 0.4f;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);

        if (!mWasSetZUp)
        {
            if (!LogicGame.instance.pCharacter.pIsDead && pGOInfo.mTrans.position.z > LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z)
            {
                mZUp = true;
            }
            else
            {
                mZUp = false;
            }
            mWasSetZUp = true;
        }

        if (!LogicGame.instance.pCharacter.pIsDead && ((mZUp && pGOInfo.mTrans.position.z - LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z > 2f) ||
            (!mZUp && LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z - pGOInfo.mTrans.position.z > 2f)))
        {
            if (!bFinishTrace)
            {
                // Steering turns at most 0.35*PI radians, about 63 degrees, per second, so the
                // bullet curves rather than snapping onto the character.
                pGOInfo.mTrans.forward = Vector3.RotateTowards (
                    pGOInfo.mTrans.forward,
                    LogicGame.instance.pCharacter.pGOInfo.mTrans.position - pGOInfo.mTrans.position,
                    Mathf.PI * deltaTime * 0.35f,
                    0f);
            }
        }
        else
        {
            // This branch is reached once the gap shrinks to 2 units or less, the bullet crosses
            // the character's z, or the character is dead. bFinishTrace then stays set, so
            // tracking never resumes.
            if (!bFinishTrace)
            {
                bFinishTrace = true;

                mRotateSpeed = 120f;
                if (!LogicGame.instance.pCharacter.pIsDead && pGOInfo.mTrans.position.x < LogicGame.instance.pCharacter.pGOInfo.mTrans.position.x)
                {
                    // A bullet left of the character turns with negative yaw, otherwise with
                    // positive yaw. Over the 1-second mRotateTime this adds about 120 degrees of
                    // turn.
                    mRotateSpeed = -120f;
                }

                mRotateTime = 1f;
            }
        }

        if (bFinishTrace && mRotateTime > 0f)
        {
            mRotateTime = mRotateTime - deltaTime;

            pGOInfo.mTrans.Rotate (0f, mRotateSpeed * deltaTime, 0f);
        }

        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mSpeed;

        if (null != pGOInfo.mTrans.GetChild (0))
        {
            if ("rotaR" == pGOInfo.mTrans.GetChild (0).name)
            {
                // The child turns a fixed 20 degrees per update, independent of deltaTime.
                pGOInfo.mTrans.GetChild (0).Rotate (0f, 20f, 0f);
            }
            else if ("rotaF" == pGOInfo.mTrans.GetChild (0).name)
            {
                pGOInfo.mTrans.GetChild (0).Rotate (0f, 0f, 20f);
            }
            else if ("rotaRandom" == pGOInfo.mTrans.GetChild (0).name)
            {
                pGOInfo.mTrans.GetChild (0).Rotate (pRandomRotation);
            }
        }

        // Lifetime is 3.5 seconds, about 38.5 units at the default speed of 11.
        if (pActiveTimeElapse > 3.5f || pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f)
        {
            pIsDead = true;

            DoDestroy ();
        }
        else if (LogicGame.instance.pCharacter.IfCanHurt ())
        {
            float xzDis = Vector3.Distance (new Vector3 (pGOInfo.mTrans.position.x, 0f, pGOInfo.mTrans.position.z), 
                new Vector3 (LogicGame.instance.pCharacter.pGOInfo.mTrans.position.x, 0f, LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z));
            if (LogicGame.instance.pCharacter.IsPlayingSkillDefense ())
            {
                if (xzDis < 5.3f)
                {
                    WutiCoin cWutiCoin = new WutiCoin ();
                    cWutiCoin.DoInit (19);
                    cWutiCoin.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    cWutiCoin.pGOInfo.mTrans.forward = Vector3.back;
                    cWutiCoin.pFlyTime = 0f;
                    LogicGame.instance.mWutiList.Add (cWutiCoin);

                    pIsDead = true;
                }
            }
            else
            {
                if (xzDis < (LogicGame.instance.pCharacter.pCollisionSize + pCollisionSize))
                {
					LogicGame.instance.pCharacter.OnHurt (1f * LogicGame.instance.pCharacterHurtParam);
                    pIsDead = true;
                }
            }
            if (pIsDead)
            {
                DoDestroy ();
            }
        }
    }
}
