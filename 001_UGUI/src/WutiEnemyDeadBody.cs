/*
 * Throws a defeated enemy's body across the field. It travels in a straight line at 30 units per
 * second along a heading fixed in DoInit and tumbles on two axes at random rates of 200 to 300
 * degrees per second until it leaves the field.
 */
using UnityEngine;

public class WutiEnemyDeadBody : WutiBase
{
    private Vector3 mForwar;

    private float mSpeed = 30f;

    private float mXRotateSpeed = 360f;
    private float mYRotateSpeed = 360f;

    public WutiEnemyDeadBody()
    {
        pId = 9;
    }

    public override void DoInit(int goId)
    {
        base.DoInit (goId);

        if (null == this.pGOInfo)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns (goId);
        }

        pGOInfo.mTrans.forward = Vector3.forward;

        mXRotateSpeed = UnityEngine.Random.Range (200f, 300f);
        mYRotateSpeed = UnityEngine.Random.Range (200f, 300f);

        pGOInfo.mTrans.Rotate (0f, UnityEngine.Random.Range (-15f, 15f), 0f);

        // The heading is captured before forward is reset. Travel therefore stays within 15
        // degrees of +z, while the later Rotate calls only spin the mesh.
        mForwar = pGOInfo.mTrans.forward;

        pGOInfo.mTrans.forward = Vector3.forward;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);

        pGOInfo.mTrans.position += mForwar * deltaTime * mSpeed;

        pGOInfo.mTrans.Rotate (mXRotateSpeed * deltaTime, mYRotateSpeed * deltaTime, 0f);

        if (pGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z + 1f ||
            pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 1f)
        {
            pIsDead = true;

            DoDestroy ();
        }
    }
}
