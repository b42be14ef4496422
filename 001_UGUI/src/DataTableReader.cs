using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads a plain data table from Resources/Data: one row a line, columns split by spaces or tabs,
/// blank lines and lines starting with '#' skipped.
/// </summary>
public static class DataTableReader
{
    public static List<string[]> Read(string fileName)
    {
        List<string[]> rows = new List<string[]>();
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", fileName);

        foreach (string line in File.ReadAllLines(path))
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#"))
            {
                continue;
            }
            rows.Add(text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }

        return rows;
    }
}
