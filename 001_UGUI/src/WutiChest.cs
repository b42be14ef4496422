/*
 * Runs one chest pickup in two phases: it flies a launch arc for pFlyTime seconds, then homes on
 * the character with growing speed and is collected once inside a 1.3-unit box around them. The
 * arc phase keeps rewriting mSpeed from the launch velocity, and the homing phase starts from that
 * value, so the two phases share the field. Collection adds a chest at the pickup point. In
 * mission mode it may also open a gift page and pause the mission.
 */
using UnityEngine;

public class WutiChest : WutiBase
{
    private float mSpeed = 7f;

    private float mBackSpeed = -32f;
    private float mBackSpeedAdd = 18f;

    private float mBackSpeedAddAdd = 124f;

    private float mLeftSpeed = 2f;
    /// <summary>
    /// Length of the launch arc in seconds. If it is set to 0 through pFlyTime, the chest homes
    /// from its first update at the initial mSpeed of 7.
    /// </summary>
    private float mFlyTime = 1f;

    public WutiChest()
    {
        pId = 10;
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

        // Random.Range on ints excludes the upper bound, so rangeNum is 1..99. A positive drift,
        // which moves toward -x because it multiplies Vector3.left, comes up 49 times in 99.
        int rangeNum = UnityEngine.Random.Range (1, 100);
        if (rangeNum > 50)
        {
            mLeftSpeed = UnityEngine.Random.Range (1.0f, 2f);
        }
        else
        {
            mLeftSpeed = UnityEngine.Random.Range (-1f, -2f);
        }
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);

        if (pActiveTimeElapse < mFlyTime)
        {
            // mBackSpeed starts at -32, so Vector3.back times it pushes the chest toward +z. Its
            // rate of change itself grows by 124 per second, so over a 1-second arc mBackSpeed
            // rises by about 18 + 62 = 80 to roughly 48, which reverses the chest toward -z.
            pGOInfo.mTrans.position += Vector3.back * mBackSpeed * deltaTime;
            pGOInfo.mTrans.position += Vector3.left * mLeftSpeed * deltaTime;

            mBackSpeed = mBackSpeed + deltaTime * mBackSpeedAdd;
            mBackSpeedAdd = mBackSpeedAdd + deltaTime * mBackSpeedAddAdd;

            // Homing starts from 0.45 of the last launch velocity, about 21.6 after a full
            // 1-second arc.
            mSpeed = mBackSpeed * 0.45f;
            return;
        }

        // While the character is dead the chest keeps its last heading instead of turning.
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
                    LogicGame.instance.AddChest (1, pGOInfo.mTrans.position);

                    pIsDead = true;
                    DoDestroy ();

                    bool needShowGift = false;
                    if (LogicGame.instance.pBattleMode == EBattleMode.MissionMode)
                    {
                        needShowGift = LogicSwitch.instance.IfShowGiftPageWhenGetChest(LogicGame.instance.pCurMissionInfo.pItemId);
                    }
                    if (needShowGift)
                    {
                        // If neither gift has been bought, one is picked with roughly even odds.
                        // Otherwise the one still unbought is offered, and nothing is offered when
                        // both are bought.
                        EGiftID giftid = EGiftID.None;
                        if (!LogicGiftSystem.instance.IsEverBuy (EGiftID.HeroMa) && !LogicGiftSystem.instance.IsEverBuy (EGiftID.AwesomeGun))
                        {
                            if (Random.Range (0f, 1f) <= 0.5f)
                            {
                                giftid = EGiftID.AwesomeGun;
                            }
                            else
                            {
                                giftid = EGiftID.HeroMa;
                            }
                        }
                        else
                        {
                            if (!LogicGiftSystem.instance.IsEverBuy (EGiftID.AwesomeGun))
                            {
                                giftid = EGiftID.AwesomeGun;
                            }
                            else
                            {
                                if (!LogicGiftSystem.instance.IsEverBuy (EGiftID.HeroMa))
                                {
                                    giftid = EGiftID.HeroMa;
                                }
                            }
                        }
                        if (EGiftID.None != giftid)
                        {
                            LogicGiftSystem.instance.ShowGiftPage (EGiftID.FreeCoin, giftid);
                            LogicGame.instance.PauseMission (true, 3f);
                        }
                    }
                }
            }
        }
    }
}
