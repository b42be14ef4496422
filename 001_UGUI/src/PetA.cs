/*
 * Keeps a companion beside the player and owns one long-lived bullet emitter whose type depends on
 * the current pet id. DoInit derives a damage multiplier and a fire interval from the pet config
 * and level, with a bonus when the pet is paired with the current character. Each frame DoUpdate
 * eases the pet toward an offset from the player, creates the emitter once, and turns the pet to
 * face screen-up projected into the world. After the player dies, the pet retreats along -z and
 * removes its emitter.
 */
using UnityEngine;

public class PetA : PetBase
{
    /// <summary>
    /// mSpeed is the follow gain, and the retreat uses double this value.
    /// </summary>
    private float mSpeed;
    /// <summary>
    /// 0 means no emitter exists; otherwise the field holds the instance id used to remove it.
    /// </summary>
    private int mBulletInsId;

    /// <summary>
    /// 子弹出发时间
    /// </summary>
    private float mGunBulletTi = 1f;

    /// <summary>
    /// 伤害加成
    /// </summary>
    private float mDamageMul = 1f;

    #region 构造方法

    /// <summary>
    /// 构造方法
    /// </summary>
    public PetA()
    {

    }

    #endregion

    #region 重载方法

    public override void DoInit()
    {
        base.DoInit();

        mSpeed = 5;
        mBulletInsId = 0;

        // 设置宠物属性

        ItemArchiveInfo pai = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId);

        if (pai != null)
        {
            ItemInfo pi = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId);

            // The damage multiplier is init × (1 + inc)^level, for example 1 × 1.1³ = 1.331. The
            // fire interval is init × (1 − inc)^level, for example 1 × 0.95² = 0.9025.
            if (pi != null)
            {
                // 伤害加成
                mDamageMul = (float)(pi.pPetCfg.pR_DamageParam_Init * (System.Math.Pow((1 + pi.pPetCfg.pR_DamageParam_Inc), pai.pCharacterLevel)));


                // 出击速度
                mGunBulletTi = (float)(pi.pPetCfg.pR_SpeedParam_Init * (System.Math.Pow((1 - pi.pPetCfg.pR_SpeedParam_Inc), pai.pCharacterLevel)));

                // The bonus applies only when the pet's partner id equals the current character
                // id, either raising damage or cutting the interval by pCpBuffParam.
                if (pi.pPetCfg.pCpId == PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId)
                {
                    // 伤害加成
                    if (pi.pPetCfg.pCpBuffType == EPetBuffType.DamageMul)
                    {
                        mDamageMul *= (1 + pi.pPetCfg.pCpBuffParam);
                    }
                        // 减少出击间隔
                    else if (pi.pPetCfg.pCpBuffType == EPetBuffType.AttackDeltaMul)
                    {
                        mGunBulletTi *= (1 - pi.pPetCfg.pCpBuffParam);
                    }
                }
            }
        }
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // 如果玩家活着，跟随玩家位置
        if (!LogicGame.instance.pCharacter.pIsDead)
        {
            // The follow target sits 2.2 units left of the player and 1 unit up.
            Vector3 aimPnt = LogicGame.instance.pCharacter.pGOInfo.mTrans.position + Vector3.left * 2.2f + Vector3.up * 1;

            Vector3 dir = aimPnt - pGOInfo.mTrans.position;

            // The pet moves a fraction of the remaining gap each frame, 5 × deltaTime, about 8%
            // per frame at 60 fps, so it eases in without overshooting.
            pGOInfo.mTrans.position += dir * deltaTime * mSpeed;


            // The emitter is created only once, and it is later removed by its id.
            if (mBulletInsId == 0)
            {
                // Pet ids 40001 to 40005 each pick a bullet type, and any other id gets
                // BulletSwingRotation.
                if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId == 40001)
                {
                    BulletB bullet = new BulletB(pGOInfo.mTrans, mDamageMul, mGunBulletTi);
                    mBulletInsId = bullet.pInsId;
                    LogicGame.instance.mBulletList.Add(bullet);
                }
                else if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId == 40002)
                {
                    BulletPetA bullet = new BulletPetA(pGOInfo.mTrans, mDamageMul, mGunBulletTi);
                    mBulletInsId = bullet.pInsId;
                    LogicGame.instance.mBulletList.Add(bullet);
                }
                else if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId == 40003)
                {
                    BulletWave bullet = new BulletWave(pGOInfo.mTrans, mDamageMul, mGunBulletTi);
                    mBulletInsId = bullet.pInsId;
                    LogicGame.instance.mBulletList.Add(bullet);
                }
                else if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId == 40004)
                {
                    BulletPetB bullet = new BulletPetB(pGOInfo.mTrans, mDamageMul, mGunBulletTi);
                    mBulletInsId = bullet.pInsId;
                    LogicGame.instance.mBulletList.Add(bullet);
                }
                else if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId == 40005)
                {
                    BulletPetC bullet = new BulletPetC(pGOInfo.mTrans, mDamageMul, mGunBulletTi);
                    mBulletInsId = bullet.pInsId;
                    LogicGame.instance.mBulletList.Add(bullet);
                }
                else
                {
                    BulletSwingRotation bullet = new BulletSwingRotation(pGOInfo.mTrans, mDamageMul, mGunBulletTi, 1);
                    mBulletInsId = bullet.pInsId;
                    LogicGame.instance.mBulletList.Add(bullet);
                }
            }

            // 获得屏幕坐标点
            Vector2 scPnt = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, pGOInfo.mTrans.position);
            Ray csPntRay = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, scPnt);

            // 射线原点
            Vector3 csPntRayOrigin = csPntRay.origin;
            // sidelen is the drop in y over one unit along the ray.
            csPntRayOrigin += csPntRay.direction.normalized;

            // 求取y距离
            float sidelen = csPntRay.origin.y - csPntRayOrigin.y;
            // Scaling the direction by 37.1 / sidelen lands on the point 37.1 units below the ray
            // origin in y.
            Vector3 initPos = csPntRay.origin + csPntRay.direction * (37.1f / sidelen);


            // A second point 100 pixels higher on screen is projected the same way to get an
            // on-screen upward direction.
            scPnt = new Vector2(scPnt.x, scPnt.y + 100);

            csPntRay = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, scPnt);

            // 射线原点
            csPntRayOrigin = csPntRay.origin;
            csPntRayOrigin += csPntRay.direction.normalized;

            // 求取y距离
            sidelen = csPntRay.origin.y - csPntRayOrigin.y;
            var tempPos = csPntRay.origin + csPntRay.direction * (37.1f / sidelen);


            // Facing from the first projected point to the second aligns the pet with screen-up.
            pGOInfo.mTrans.forward = (tempPos - initPos).normalized;
        }
        // 玩家挂了，离开场景
        else
        {
            // The pet retreats at 10 units/s until it is 10 units past the bottom edge; its
            // emitter is removed on the first retreating frame.
            if (pGOInfo.mTrans.position.z > (LogicGame.instance.pBottomPos.z - 10f))
            {
                pGOInfo.mTrans.position += Vector3.back * deltaTime * mSpeed * 2;

                if (mBulletInsId != 0)
                {
                    LogicGame.instance.RemoveBltByInsId(mBulletInsId);
                    mBulletInsId = 0;
                }
            }
        }
    }

    #endregion
}
