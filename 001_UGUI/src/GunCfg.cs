/// <summary>
/// A gun: its base damage, fire interval and shot speed by level, and its bullets. Each bullet
/// has a type (the emitter class LogicGame creates) and four-stage tables indexed
/// [bullet, fire level - 1].
/// </summary>
public class GunCfg
{
    #region 私有数据

    private uint mMaxLv;

    private float mDamageParam_Init;

    private float mDamageParam_Inc;

    private float mBetweenTiParam_Init;

    private float mBetweenTiParam_Inc;

    private float mSpeed;

    private int[] mBulletTypeArr;

    private int[,] mBulletPrefabId;

    private int[,] mBindCnt;

    private float[,] mFireDamage;

    private float[,] mBulletScale;

    #endregion

    #region 属性

    /// <summary>
    /// Highest damage and interval level (ItemArchiveInfo.pLv_GunParam_1 and _2); a trial gun,
    /// which has no archive, plays at it.
    /// </summary>
    public uint pMaxLv { get { return mMaxLv; } set { mMaxLv = value; } }

    /// <summary>
    /// Base damage at damage level lv: init * (1 + inc)^(lv - 1).
    /// </summary>
    public float pDamageParam_Init { get { return mDamageParam_Init; } set { mDamageParam_Init = value; } }

    public float pDamageParam_Inc { get { return mDamageParam_Inc; } set { mDamageParam_Inc = value; } }

    /// <summary>
    /// Seconds between shots at interval level lv: init * (1 - inc)^(lv - 1).
    /// </summary>
    public float pBetweenTiParam_Init { get { return mBetweenTiParam_Init; } set { mBetweenTiParam_Init = value; } }

    public float pBetweenTiParam_Inc { get { return mBetweenTiParam_Inc; } set { mBetweenTiParam_Inc = value; } }

    /// <summary>
    /// Shot speed.
    /// </summary>
    public float pSpeed { get { return mSpeed; } set { mSpeed = value; } }

    /// <summary>
    /// One bullet type per emitter: 1 A, 3 Laser, 4 Missile, 5 C, 6 Test, 7 Refraction, 8 Homing,
    /// 9 Blast, 10 Blast2, 11 BigShot, 12 Swing, 13 SideShot, 14 SmallSwing.
    /// </summary>
    public int[] pBulletTypeArr { get { return mBulletTypeArr; } set { mBulletTypeArr = value; } }

    /// <summary>
    /// LogicGOCache resource id of a unit.
    /// </summary>
    public int[,] pBulletPrefabId { get { return mBulletPrefabId; } set { mBulletPrefabId = value; } }

    /// <summary>
    /// Units fired together.
    /// </summary>
    public int[,] pBindCnt { get { return mBindCnt; } set { mBindCnt = value; } }

    /// <summary>
    /// Damage added by the fire level.
    /// </summary>
    public float[,] pFireDamage { get { return mFireDamage; } set { mFireDamage = value; } }

    public float[,] pBulletScale { get { return mBulletScale; } set { mBulletScale = value; } }

    #endregion
}
