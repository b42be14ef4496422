using System.Collections.Generic;

/// <summary>
/// The items of one kind, by id.
/// </summary>
public class ItemCfgMgr
{
    #region 私有数据

    private Dictionary<uint, ItemInfo> mDataDict = new Dictionary<uint, ItemInfo>();

    private List<ItemInfo> mDataList = new List<ItemInfo>();

    #endregion

    #region 属性

    /// <summary>
    /// In file order.
    /// </summary>
    public List<ItemInfo> pDataList { get { return mDataList; } }

    #endregion

    #region 对外接口

    public void Add(ItemInfo info)
    {
        mDataDict[info.pItemId] = info;
        mDataList.Add(info);
    }

    /// <summary>
    /// Null when no item of this kind has the id.
    /// </summary>
    public ItemInfo GetData(uint id)
    {
        ItemInfo info;
        mDataDict.TryGetValue(id, out info);
        return info;
    }

    #endregion
}
