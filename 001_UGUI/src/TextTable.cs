using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A text table: one "key = text" a line, '#' lines are comments.
/// </summary>
public class TextTable
{
    #region 私有数据

    private Dictionary<string, string> mTextDict = new Dictionary<string, string>();

    #endregion

    #region 对外接口

    /// <summary>
    /// Reads Resources/Data/fileName.
    /// </summary>
    public void Load(string fileName)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", fileName);
        foreach (string line in File.ReadAllLines(path))
        {
            string text = line.Trim();
            int eq = text.IndexOf('=');
            if (text.Length == 0 || text.StartsWith("#") || eq < 0)
            {
                continue;
            }
            mTextDict[text.Substring(0, eq).Trim()] = text.Substring(eq + 1).Trim();
        }
    }

    /// <summary>
    /// The text of a key; a key the table lacks shows as itself.
    /// </summary>
    public string GetData(string key)
    {
        string text;
        if (mTextDict.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    #endregion
}
