/*
 * Loads a text asset from Resources and splits it into rows of fields. A missing asset yields an
 * empty list, not an error.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads Resources/Config/NAME.txt: tab-separated, one header line; blank and # lines skipped.
/// </summary>
public static class ConfigTable
{
    public static List<string[]> Read(string name)
    {
        var rows = new List<string[]>();
        var asset = Resources.Load<TextAsset>("Config/" + name);
        if (asset == null)
        {
            return rows;
        }
        var lines = asset.text.Split('\n');
        // Starting at 1 skips the header line.
        for (int i = 1; i < lines.Length; i++)
        {
            // Trimming '\r' makes CRLF files parse the same as LF files. A line of only spaces is
            // kept as a row.
            var line = lines[i].TrimEnd('\r');
            if (line.Length > 0 && line[0] != '#')
            {
                rows.Add(line.Split('\t'));
            }
        }
        return rows;
    }
}
