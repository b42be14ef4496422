/*
 * Runs one crystal pickup, scaled to 5 in DoInit. It flies a launch arc for pFlyTime seconds, then
 * homes on the character while speeding up by 2.5 per second, and is collected through AddCrystal
 * when within 1.3 units on both x and z.
 */
using UnityEngine;

public class WutiCrystal : WutiBase
{
    private float mSpeed = 7f;

    private float mBackSpeed = -32f;
    private float mBackSpeedAdd = 18f;

    private float mBackSpeedAddAdd = 124f;

    private float mLeftSpeed = 2f;
    private float mFlyTime = 1f;

    public WutiCrystal()
    {
        pId = 11;
    }

    public float pFlyTime
    {
        get { return mFlyTime; }
        set { mFlyTime = value; }
    }

    public override void DoInit(int goId)
    {
        base.DoInit (goId);

        if (null == this.pGOInfo)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns (goId);
        }

        // Int Random.Range excludes 100, so the roll is 1..99 and the positive drift branch is
        // taken 49 times in 99. The negative branch yields a value between -1 and -2.
        int rangeNum = UnityEngine.Random.Range (1, 100);
        if (rangeNum > 50)
        {
            mLeftSpeed = UnityEngine.Random.Range (1.0f, 2f);
        }
        else
        {
            mLeftSpeed = UnityEngine.Random.Range (-1f, -2f);
        }
        pGOInfo.mTrans.localScale = Vector3.one * 5f;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);

        if (pActiveTimeElapse < mFlyTime)
        {
            pGOInfo.mTrans.position += Vector3.back * mBackSpeed * deltaTime;
            pGOInfo.mTrans.position += Vector3.left * mLeftSpeed * deltaTime;

            mBackSpeed = mBackSpeed + deltaTime * mBackSpeedAdd;
            mBackSpeedAdd = mBackSpeedAdd + deltaTime * mBackSpeedAddAdd;

            // This is updated on every arc frame, so the homing speed picks up from 0.45 of the
            // final launch velocity.
            mSpeed = mBackSpeed * 0.45f;
            return;
        }

        if (!LogicGame.instance.pCharacter.pIsDead)
        {
            pGOInfo.mTrans.forward = (LogicGame.instance.pCharacter.pGOInfo.mTrans.position - pGOInfo.mTrans.position).normalized;
        }

        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mSpeed;

        mSpeed = mSpeed + deltaTime * 2.5f;

        // Passing more than one unit beyond the top or bottom edge removes the crystal
        // uncollected. This check also runs after the character has died.
        if (pGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z + 1f ||
            pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 1f)
        {
            pIsDead = true;

            DoDestroy ();
        }
        else if (!LogicGame.instance.pCharacter.pIsDead)
        {
            if (Mathf.Abs (pGOInfo.mTrans.position.z - LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z) < 1.3f)
            {
                if (Mathf.Abs (pGOInfo.mTrans.position.x - LogicGame.instance.pCharacter.pGOInfo.mTrans.position.x) < 1.3f)
                {
                    LogicGame.instance.AddCrystal (1, pGOInfo.mTrans.position);

                    pIsDead = true;

                    DoDestroy ();
                }
            }
        }
    }
}
