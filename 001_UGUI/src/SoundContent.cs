/// <summary>
/// A sound asset: its path under the sound folder (e.g. "Monster/die") and its type.
/// </summary>
public class SoundContent
{
    #region 私有数据

    private string mPath;
    private ESoundType mType;

    #endregion

    #region 构造方法

    public SoundContent(string path, ESoundType type)
    {
        mPath = path;
        mType = type;
    }

    #endregion

    #region 公有属性

    public string pPath
    {
        get { return mPath; }
    }

    public ESoundType pType
    {
        get { return mType; }
    }

    #endregion
}
