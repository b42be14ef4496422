/// <summary>
/// The game's texts by key, read from Resources/Data/GameText.txt.
/// </summary>
public class TextSystem
{
    #region 单例

    /// <summary>
    /// Volatile plus the lock below give double-checked creation, so two threads racing on first
    /// use still build one instance.
    /// </summary>
    private static volatile TextSystem mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static TextSystem instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new TextSystem();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region 私有数据

    private TextTable mGameText = new TextTable();

    #endregion

    #region 属性

    public TextTable pGameText { get { return mGameText; } }

    #endregion

    #region 生命周期

    /// <summary>
    /// Until this runs, pGameText is empty and GetData returns each key unchanged; a missing file
    /// throws from Load after the old table has already been replaced.
    /// </summary>
    public void DoInit()
    {
        mGameText = new TextTable();
        mGameText.Load("GameText.txt");
    }

    #endregion
}
