/// <summary>
/// A sound asset: its path under the sound folder (e.g. "Monster/die") and its type.
/// </summary>
public class SoundContent
{
    #region 私有数据

    private string mPath;

    #endregion

    #region 构造方法

    public SoundContent(string path, ESoundType type)
    {
        mPath = path;
    }

    #endregion

    #region 公有属性

    public string pPath
    {
        get { return mPath; }
    }

    #endregion
}
