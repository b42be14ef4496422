/// <summary>
/// The skills 11001-11005, by id.
/// </summary>
public class SkillCfgMgr : ItemCfgMgr
{
}
