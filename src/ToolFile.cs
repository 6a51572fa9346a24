using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Saves the castle editor's maps to TemplateCastleMap.csv under persistentDataPath: a header row of
/// the row class's fields, then one row per map, a saved map replacing the row with its Id.
/// </summary>
public static class ToolFile
{
    public static void SaveDataToCSV(ref TemplateCastleMap map)
    {
        string path = Path.Combine(Application.persistentDataPath, "TemplateCastleMap.csv");
        FieldInfo[] fields = typeof(TemplateCastleMap).GetFields();
        string[] names = new string[fields.Length];
        string[] values = new string[fields.Length];
        for (int i = 0; i < fields.Length; ++i)
        {
            names[i] = fields[i].Name;
            object value = fields[i].GetValue(map);
            values[i] = value == null ? string.Empty : value.ToString();
        }

        List<string> lines = new List<string>();
        if (File.Exists(path))
        {
            lines.AddRange(File.ReadAllLines(path));
        }
        if (lines.Count == 0)
        {
            lines.Add(string.Join(",", names));
        }
        string row = string.Join(",", values);
        string id = map.Id;
        int index = lines.FindIndex(1, line => line.Split(',')[0] == id);
        if (index < 0)
        {
            lines.Add(row);
        }
        else
        {
            lines[index] = row;
        }
        File.WriteAllLines(path, lines.ToArray());
    }
}
