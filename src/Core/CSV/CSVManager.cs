/*
 * Keeps parsed tables in a lazily created singleton, keyed by row type. Register parses the source
 * text with CSVParser and stores the result under typeof(T). GetCsv casts the stored value back,
 * and GetData looks up a row by the integer from its first column. A type must be registered
 * before GetData is called on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core.CSV
{
    /// <summary>
    /// csv管理器
    /// </summary>
    public class CSVManager
    {
        static CSVManager _instance;

        /// <summary>
        /// 数据缓存
        /// </summary>
        System.Collections.Hashtable _csv;

        public CSVManager()
        {
            _csv = new System.Collections.Hashtable();
        }

        public static CSVManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CSVManager();
            }
            return _instance;
        }

        /// <summary>
        /// 注册csv管理
        /// </summary>
        /// <param name="source">表数据源</param>
        public void Register<T>(string source) where T : new()
        {
            // Hashtable.Add throws if the same T is registered twice.
            _csv.Add(typeof(T), CSVParser<T>.Parse(source));
        }

        /// <summary>
        /// 获取整张表
        /// </summary>
        /// <returns>The csv.</returns>
        public Dictionary<object, T> GetCsv<T>()
        {
            // For an unregistered T the Hashtable returns null, so this returns null; GetData
            // would then fail on ContainsKey.
            return (Dictionary<object, T>)_csv[typeof(T)];
        }

        /// <summary>
        /// 根据键值获取单条数据
        /// </summary>
        /// <returns></returns>
        public T GetData<T>(int key)
        {
            Dictionary<object, T> datas = GetCsv<T>();

            // The int is boxed to object. It matches because the parser stored boxed Int32 keys.
            if (!datas.ContainsKey(key))
                return default(T);

            return datas[key];
        }

        #region wrapper for free agent

        /// <summary>
        /// 注册csv管理
        /// </summary>
        /// <param name="source">表数据源</param>
        public void Register<T>(string className, string source) where T : new()
        {
            // The className argument is ignored; the row type alone selects the table.
            Register<T>(source);
        }

        /// <summary>
        /// 获取整张表
        /// </summary>
        /// <returns>The csv.</returns>
        public Dictionary<object, T> GetCsv<T>(string className)
        {
            return GetCsv<T>();
        }

        /// <summary>
        /// 根据键值获取单条数据
        /// </summary>
        /// <returns></returns>
        public T GetData<T>(string key)
        {
            // A key that is not an integer makes int.Parse throw a FormatException.
            return GetData<T>(int.Parse(key));
        }

        #endregion
    }
}
