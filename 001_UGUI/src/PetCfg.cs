/// <summary>
/// A pet: its model, its damage and attack interval by level, and the buff it gives while its
/// paired character is in use.
/// </summary>
public class PetCfg
{
    #region 私有数据

    private string mPrefabPath;

    private double mR_DamageParam_Init;

    private double mR_DamageParam_Inc;

    private double mR_SpeedParam_Init;

    private double mR_SpeedParam_Inc;

    private uint mCpId;

    private EPetBuffType mCpBuffType;

    private float mCpBuffParam;

    #endregion

    #region 属性

    /// <summary>
    /// Resources path of the model.
    /// </summary>
    public string pPrefabPath { get { return mPrefabPath; } set { mPrefabPath = value; } }

    /// <summary>
    /// Damage multiplier: init * (1 + inc)^level.
    /// </summary>
    public double pR_DamageParam_Init { get { return mR_DamageParam_Init; } set { mR_DamageParam_Init = value; } }

    public double pR_DamageParam_Inc { get { return mR_DamageParam_Inc; } set { mR_DamageParam_Inc = value; } }

    /// <summary>
    /// Seconds between attacks: init * (1 - inc)^level.
    /// </summary>
    public double pR_SpeedParam_Init { get { return mR_SpeedParam_Init; } set { mR_SpeedParam_Init = value; } }

    public double pR_SpeedParam_Inc { get { return mR_SpeedParam_Inc; } set { mR_SpeedParam_Inc = value; } }

    /// <summary>
    /// Item id of the paired character.
    /// </summary>
    public uint pCpId { get { return mCpId; } set { mCpId = value; } }

    public EPetBuffType pCpBuffType { get { return mCpBuffType; } set { mCpBuffType = value; } }

    public float pCpBuffParam { get { return mCpBuffParam; } set { mCpBuffParam = value; } }

    #endregion
}
