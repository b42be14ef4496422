/*
 * Drives one enemy projectile: each update moves it along its facing at a fixed speed, curves it
 * for its first two seconds in the direction given through pRotateFlag, then checks it against the
 * character. DoInit resets speed, turn rate and turn direction, so a pRotateFlag value only holds
 * if it is set after DoInit. On contact the bullet hurts the character, unless the character's
 * defense skill is playing; in that case a bullet within 5.3 units turns into a homing coin
 * instead.
 */
using UnityEngine;

public class WutiBoss1Blt : WutiBase
{
    private float mMoveSpeed;
    private float mRotateSpeed;
    private float mRotateSpeedAdd;

    private int mRotateFlag;

    public WutiBoss1Blt()
    {
        pId = 2;
    }

    public int pRotateFlag
    {
        set { mRotateFlag = value; }
    }

    public override void DoInit(int goId)
    {
        base.DoInit (goId);

        if (null == this.pGOInfo)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns (goId);
        }

        mMoveSpeed = 15f;

        // The turn rate starts at 45 degrees per second and grows by 30 each second, so over the
        // full two-second window the bullet yaws about 45*2 + 15*2*2 = 150 degrees.
        mRotateSpeed = 45f;
        mRotateSpeedAdd = 30;

        mRotateFlag = 0;

        pCollisionSize = 0.25f;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);
        if (pActiveTimeElapse < 2.0f)
        {
            // A flag of -1 yaws positively and 1 negatively; any other value flies straight, while
            // the turn rate keeps growing unused.
            if (mRotateFlag == -1)
            {
                pGOInfo.mTrans.Rotate (0f, deltaTime * mRotateSpeed, 0f);
            }
            else if (mRotateFlag == 1)
            {
                pGOInfo.mTrans.Rotate (0f, deltaTime * mRotateSpeed * -1f, 0f);
            }
            mRotateSpeed += deltaTime * mRotateSpeedAdd;
        }
        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mMoveSpeed;

        // The bullet expires after 3.5 seconds, about 52.5 units of travel at speed 15, or once it
        // is 10 units below the bottom edge.
        if (pActiveTimeElapse > 3.5f || pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f)
        {
            pIsDead = true;

            DoDestroy ();
        }
        else if (LogicGame.instance.pCharacter.IfCanHurt ())
        {
            float xzDis = Vector3.Distance (new Vector3 (pGOInfo.mTrans.position.x, 0f, pGOInfo.mTrans.position.z),
                new Vector3 (LogicGame.instance.pCharacter.pGOInfo.mTrans.position.x, 0f,
                LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z));
            if (LogicGame.instance.pCharacter.IsPlayingSkillDefense ())
            {
                if (xzDis < 5.3f)
                {
                    // The coin starts at this bullet's position with a fly time of zero, so it
                    // skips its launch arc and homes on the character at once.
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
					LogicGame.instance.pCharacter.OnHurt (1.5f * LogicGame.instance.pCharacterHurtParam);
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
