/// <summary>
/// A skill's bonus: init at level 1, growing by (1 + inc) a level, i.e. init * (1 + inc)^(lvl - 1).
/// </summary>
public class SkillCfg
{
    #region 私有数据

    private double mParam_init;

    private double mParam_inc;

    #endregion

    #region 属性

    public double pParam_init { get { return mParam_init; } set { mParam_init = value; } }

    public double pParam_inc { get { return mParam_inc; } set { mParam_inc = value; } }

    #endregion
}
