/*
 * Keeps single-key config tables, one Dictionary from string id to row for each row type, in a
 * Hashtable keyed by Type. DataManager registers each table after parsing it, and GetData looks
 * rows up by the id text.
 */
using System.Collections;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

public class CsvManager
{
	private static CsvManager mInstance;

	private Hashtable m_AllCsv = new Hashtable ();

	#region ClassMethods
	public static CsvManager Instance
	{
		get {
			if (mInstance == null){
				mInstance =   new CsvManager();
				}
			return mInstance;
		}
	}
	#endregion

	/// <summary>
	/// 注册配置表
	/// </summary>
	/// <param name="datas">配置表数据</param>
	/// <typeparam name="T">配置表名</typeparam>
	public void Register<T>(Dictionary<string,T> datas) where T :   new()
	{
		// The first registered table for T wins; later registrations are ignored.
		if (this.m_AllCsv.ContainsKey (typeof(T))) 
		{
			return;
		}
		
		this.m_AllCsv.Add (typeof(T), datas);
		
	}

	/// <summary>
	/// 或取某一个csv
	/// </summary>
	public Dictionary<string,T> GetCsv<T> ()
	{
		if (!this.m_AllCsv.ContainsKey (typeof(T)))
		{
				return null;
		}
		return this.m_AllCsv[typeof(T)] as Dictionary<string,T>;
		
	}
	/// <summary>
	/// 获取配置表中的一行数据
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="id">Identifier.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public T GetData<T> (string id) 
	{
		// GetCsv returns null for an unregistered T, so T must be registered before this is
		// called.
		Dictionary<string,T> ts = GetCsv<T> ();
		if (!ts.ContainsKey (id)) 
		{
			return default(T);
		}
		return ts [id];
	}


}
