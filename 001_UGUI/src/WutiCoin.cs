/*
 * Runs one coin pickup: it flies a launch arc for pFlyTime seconds, then homes on the living
 * character until it comes within a 1.3-unit box and is credited through AddCoin. DoInit rolls one
 * number that picks both the sideways drift and whether the coin is big (scale 1.4, worth 3) or
 * small (scale 0.75, worth 1). Coins built with isFromYuanbao come out big far more often.
 */
using UnityEngine;

public class WutiCoin : WutiBase
{
    private bool mIsFromYuanbao;

    private float mSpeed = 9f;

    private float mBackSpeed = -32f;
    private float mBackSpeedAdd = 24f;

    private float mBackSpeedAddAdd = 154f;

    private float mLeftSpeed = 4f;
    private float mFlyTime = 1f;

    /// <summary>
    /// Amount passed to AddCoin on pickup; DoInit sets it to 1 or 3.
    /// </summary>
    private uint mAddCnt = 1;

    public WutiCoin(bool isFromYuanbao = false)
    {
        pId = 1;

        mIsFromYuanbao = isFromYuanbao;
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

        int rangeNum = UnityEngine.Random.Range (1, 100);
        if (rangeNum > 50)
        {
            mLeftSpeed = UnityEngine.Random.Range (2.0f, 4f);
        }
        else
        {
            mLeftSpeed = UnityEngine.Random.Range (-2f, -4f);
        }

        // rangeNum is 1..99. In this branch, values below 25 or above 75 make 48 of 99 rolls big;
        // in the else branch, values below 8 or above 92 make 14 of 99 big. A big coin from the
        // upper range always also drifts with a positive mLeftSpeed.
        if (mIsFromYuanbao)
        {
            if (rangeNum < 25 || rangeNum > 75)
            {
                pGOInfo.mTrans.localScale = Vector3.one * 1.4f;
                mAddCnt = 3;
            }
            else
            {
                pGOInfo.mTrans.localScale = Vector3.one * 0.75f;
                mAddCnt = 1;
            }
        }
        else
        {
            if (rangeNum < 8 || rangeNum > 92)
            {
                pGOInfo.mTrans.localScale = Vector3.one * 1.4f;
                mAddCnt = 3;
            }
            else
            {
                pGOInfo.mTrans.localScale = Vector3.one * 0.75f;
                mAddCnt = 1;
            }
        }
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

            // Over a 1-second arc mBackSpeed climbs by roughly 24 + 77 = 101 to about 69, so
            // homing starts near 38.
            mSpeed = mBackSpeed * 0.55f;
            return;
        }

        if (!LogicGame.instance.pCharacter.pIsDead)
        {
            pGOInfo.mTrans.forward = (LogicGame.instance.pCharacter.pGOInfo.mTrans.position - pGOInfo.mTrans.position).normalized;
        }

        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mSpeed;

        mSpeed = mSpeed + deltaTime * 3f;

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
                    LogicGame.instance.AddCoin (mAddCnt, pGOInfo.mTrans.position);

                    pIsDead = true;

                    DoDestroy ();
                }
            }
        }
    }
}
