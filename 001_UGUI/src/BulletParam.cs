/// <summary>
/// Per-gun tables for one bullet type, one entry per fire level: index = pCurCraftFireLv - 1.
/// </summary>
public class BulletParam
{
    /// <summary>
    /// Fire levels 1 to 4.
    /// </summary>
    public const int FIRE_LV_CNT = 4;

    /// <summary>
    /// LogicGOCache resource id of a unit.
    /// </summary>
    public int[] prefabId;

    /// <summary>
    /// Units fired together.
    /// </summary>
    public int[] bindCnt;

    /// <summary>
    /// Damage added by the level.
    /// </summary>
    public float[] fireDamage;

    /// <summary>
    /// Unit scale.
    /// </summary>
    public float[] bulletScale;

    public BulletParam()
    {
        prefabId = new int[FIRE_LV_CNT];
        bindCnt = new int[FIRE_LV_CNT];
        fireDamage = new float[FIRE_LV_CNT];
        bulletScale = new float[FIRE_LV_CNT];
    }
}
