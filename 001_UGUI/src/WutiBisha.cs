/*
 * Drives a falling fireball. DoInit takes a pooled object and starts the particle system on its
 * first child. DoUpdate drops it at 60 units/s while the base adds a +z drift. Below y 38 it
 * spawns a 3 s impact effect, stops the fire, marks itself dead and returns its object to the
 * cache.
 */
using UnityEngine;

public class WutiBisha : WutiBase
{
    #region 构造方法

    /// <summary>
    /// 构造方法
    /// </summary>
    public WutiBisha()
    {
        pId = 7;
    }

    #endregion

    #region 私有数据

    private float mSpeed = 60;

    /// <summary>
    /// 火球特效
    /// </summary>
    public ParticleSystem mHuoqiuEffects;

    #endregion

    #region 虚方法

    /// <summary>
    /// 编辑器逻辑对象生成
    /// </summary>
    /// <param name='goId'>
    /// Go id.
    /// </param>
    public override void DoInit(int goId)
    {
        base.DoInit(goId);

        // 根据ID生成资源
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }

        // The fire effect is expected on the first child of the pooled object.
        mHuoqiuEffects = pGOInfo.mTrans.GetChild(0).GetComponent<ParticleSystem>();
        mHuoqiuEffects.Play(true);
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    /// <param name='deltaTime'>
    /// 间隔时间.
    /// </param>
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // This fall adds to the base's 3 units/s +z drift each frame.
        pGOInfo.mTrans.position += Vector3.down * mSpeed * deltaTime;

        if (pGOInfo.mTrans.position.y < 38f)
        {
            // The impact effect is placed at the fireball's last position and, judging by the 3f
            // argument, is handed back after 3 s.
            var go = LogicGOCache.instance.GetGOIns(37,3f);
            go.transform.position = pGOInfo.mTrans.position;
            go.transform.particleSystem.Play(true);

            mHuoqiuEffects.Stop(true);

            // The object is marked dead before DoDestroy releases it.
            pIsDead = true;
            DoDestroy();
        }
    }

    #endregion

}
