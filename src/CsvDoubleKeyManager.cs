/*
 * Holds config tables that need two integer keys, one table per row type, in a Hashtable from the
 * row's Type to a Dictionary of outer key to an inner Dictionary of inner key to row. DataManager
 * builds each table while it reads the CSV and calls Register once. Lookups cast the stored object
 * back to the nested dictionary for T, so a table must be read with the same T it was registered
 * under.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 双key字典管理器
/// </summary>
public class CsvDoubleKeyManager
{

    /// <summary>
    /// Created lazily by Instance on first access; nothing here resets it.
    /// </summary>
    private static CsvDoubleKeyManager mInstance;

    private Hashtable m_AllCsv = new Hashtable();

    public static CsvDoubleKeyManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new CsvDoubleKeyManager();
            }
            return mInstance;
        }
    }
    /// <summary>
    /// 注册数据
    /// </summary>
    public void Register<T>(Dictionary<int, Dictionary<int, T>> datas) where T : new()
    {
        // Only the first table for a type is kept; a later Register for the same T returns without
        // replacing it.
        if (this.m_AllCsv.ContainsKey(typeof(T)))
        {
            return;
        }
        this.m_AllCsv.Add(typeof(T), datas);
    }

    /// <summary>
    /// 获取配置表中的一行数据
    /// </summary>
    public T GetData<T>(int key1, int key2) where T : new()
    {
        // A missing type, key1 or key2 each returns default(T), which is null when T is a class.
        if (!this.m_AllCsv.ContainsKey(typeof(T)))
        {
            return default(T);

        }
        var table = (Dictionary<int, Dictionary<int, T>>)this.m_AllCsv[typeof(T)];
        if (!table.ContainsKey(key1))
        {
            return default(T);
        }
        Dictionary<int, T> row = table[key1];
        if (!row.ContainsKey(key2))
        {
            return default(T);
        }
        return row[key2];
    }
    /// <summary>
    /// 通过租类型获取某一项
    /// </summary>
    public Dictionary<int, T> GetDataByType<T>(int key1)
    {
        // T must already be registered here; only a missing key1 is handled, and it returns null.
        var table = (Dictionary<int, Dictionary<int, T>>)this.m_AllCsv[typeof(T)];
        if (!table.ContainsKey(key1))
        {
            return null;
        }
        return table[key1];
    }

    /// <summary>
    /// 读取Csv
    /// </summary>
    public Dictionary<int, Dictionary<int, T>> GetCsv<T>()
    {
        if (!this.m_AllCsv.ContainsKey(typeof(T)))
        {
            return null;
        }
        return (Dictionary<int, Dictionary<int, T>>)this.m_AllCsv[typeof(T)];
    }
}
