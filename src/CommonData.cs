/*
 * On the first lookup, lazily reads a tab-separated text table from Resources into a map from id
 * to text. In each line, the first column is an integer id and the second is the text, with a
 * literal \n turned into a line break.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用数据：UI文字表（Resources/UIContent.txt，每行：编号 TAB 文字）
/// </summary>
public class CommonData
{
    private Dictionary<int, string> mUIContent = null;

    /// <summary>
    /// 加载文字表
    /// </summary>
    public void LoadTable()
    {
        mUIContent = new Dictionary<int, string>();

        TextAsset table = Resources.Load("UIContent") as TextAsset;
        foreach (string line in table.text.Split('\n'))
        {
            // TrimEnd handles files with CRLF line ends; a line with fewer than two columns, such
            // as a trailing empty line, is skipped.
            string[] columns = line.TrimEnd('\r').Split('\t');
            if (columns.Length >= 2)
            {
                // A later duplicate id overwrites an earlier one; a first column that is not
                // numeric makes int.Parse throw.
                mUIContent[int.Parse(columns[0])] = columns[1].Replace("\\n", "\n");
            }
        }
    }

    /// <summary>
    /// 根据编号获得UI文字
    /// </summary>
    public string UIContent(int id)
    {
        if (mUIContent == null)
        {
            LoadTable();
        }

        // An id missing from the table throws KeyNotFoundException.
        return mUIContent[id];
    }
}
