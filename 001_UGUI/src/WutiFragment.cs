/*
 * Runs one fragment pickup, scaled to 5 in DoInit. After a launch arc of pFlyTime seconds it homes
 * on the living character, gaining 2.5 speed per second, and is credited through AddFragment once
 * within 1.3 units on both x and z.
 */
using UnityEngine;

public class WutiFragment : WutiBase
{
    private float mSpeed = 7f;

    private float mBackSpeed = -32f;
    private float mBackSpeedAdd = 18f;

    private float mBackSpeedAddAdd = 124f;

    private float mLeftSpeed = 2f;

    private float mFlyTime = 1f;

    public WutiFragment()
    {
        pId = 12;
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

        // Ints from Random.Range exclude the max, so the roll is 1..99. 49 of 99 rolls give a
        // positive mLeftSpeed, which moves the fragment toward -x through Vector3.left.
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
            // Starting from -32, mBackSpeed first carries the fragment toward +z. Its growing rate
            // of change then flips it to -z within a 1-second arc.
            pGOInfo.mTrans.position += Vector3.back * mBackSpeed * deltaTime;
            pGOInfo.mTrans.position += Vector3.left * mLeftSpeed * deltaTime;

            mBackSpeed = mBackSpeed + deltaTime * mBackSpeedAdd;
            mBackSpeedAdd = mBackSpeedAdd + deltaTime * mBackSpeedAddAdd;

            mSpeed = mBackSpeed * 0.45f;
            return;
        }

        // If the character is dead, the fragment keeps its last heading and can only end by
        // leaving the field.
        if (!LogicGame.instance.pCharacter.pIsDead)
        {
            pGOInfo.mTrans.forward = (LogicGame.instance.pCharacter.pGOInfo.mTrans.position - pGOInfo.mTrans.position).normalized;
        }

        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mSpeed;

        mSpeed = mSpeed + deltaTime * 2.5f;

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
                    LogicGame.instance.AddFragment (1, pGOInfo.mTrans.position);

                    pIsDead = true;
                    DoDestroy ();
                }
            }
        }
    }
}
