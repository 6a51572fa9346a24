using Core.Managers;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// Singleton wrapper around Resources and WWW loading; every WWW started through LoadWWW is cached
/// by its full path and kept for the life of the process, unless it fails.
/// </summary>
public class ManagerResource
{
    #region 数据成员
    readonly Dictionary<string, WWW> m_mapWWW;
    #endregion
    #region property
    #endregion
    #region 构造析构
    ManagerResource()
    { 
        m_mapWWW = new Dictionary<string, WWW>();
    }
    #endregion 构造析构

    #region 内部
	public static ManagerResource GetInstance()
    {
        return _instance;
    }
    public void LoadRes<T>(string path, Action<T> fun) where T : UnityEngine.Object
    {
        fun(Resources.Load<T>(path));
    }
    public IEnumerator LoadWWW(string full_path, Action<WWW> callback)
    {
        // A path without a scheme is treated as relative to StreamingAssets and rewritten to the
        // jar URL form.
        if (full_path.IndexOf("://") < 0)
        {
            full_path = GetFullStreamingAssetsPath(full_path);
        }
        if (m_mapWWW.ContainsKey(full_path))
        {
            WWW www = m_mapWWW[full_path];
            // A finished cached request still waits one frame, so the callback always runs after
            // LoadWWW's caller has yielded, never synchronously.
            if (www.isDone)
            {
                yield return new WaitForEndOfFrame();
                callback(www);
            }
            else
            {
                // A second caller for the same path shares the in-flight request instead of
                // starting another download.
                yield return www;
                callback(www);
            }
        }
        else
        {
            WWW www = new WWW(full_path);
            // Cached before yielding so concurrent calls for this path find the pending request.
            m_mapWWW.Add(full_path, www);
            yield return www;
            if (www.error != null)
            {
                // A failed request is dropped so the next call for this path tries again.
                m_mapWWW.Remove(full_path);
            }
            callback(www);
        }
    }

    /// <summary>
    /// 加载Bundle中的资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="full_path"></param>
    /// <param name="name"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator LoadFromAssetBundle<T>(string full_path, string name, Action<T> callback) where T : UnityEngine.Object
    {
        // Returns LoadWWW's enumerator, so the caller must run it as a coroutine or the callback
        // never fires.
        return LoadWWW(full_path, (www) =>
        {
            AssetBundle assetBundle = www.assetBundle;
            T obj = assetBundle != null ? (T)assetBundle.Load(name, typeof(T)) : null;
            callback(obj);
        });
    }

    /// <summary>
    /// 卸载资源
    /// </summary>
    /// <param name="obj"></param>
    public void UnloadAsset(UnityEngine.Object obj)
    {
        Resources.UnloadAsset(obj);
    }

    /// <summary>
    /// 内存不够时触发一次只用会内存清理?
    /// </summary>
    /// <returns></returns>
    public AsyncOperation UnloadUnusedAssets()
    {
        return Resources.UnloadUnusedAssets();
    }
    static string GetFullStreamingAssetsPath(string path)
    {
        //android有些问题，下载下来后放在了jar里面，关键方法是这个二级固达
        return "jar:file://" + UnityEngine.Application.dataPath + "!/assets/" + path;
    }
    #endregion

    /// <summary>
    /// 通过协程获取资源。
    /// </summary>
    /// <param name="path"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public Coroutine LoadResource(string path, CoroutineParam result)
    {
        return CoroutineManager.StartCoroutine(this.LoadResource_Impl(path, result));
    }
    /// <summary>
    /// Loads synchronously; the coroutine wrapper only lets callers yield on it, with the result
    /// placed in result.myParam.
    /// </summary>
    IEnumerator LoadResource_Impl(string path, CoroutineParam result)
    {
        result.myParam = Resources.Load(path);
        yield break;
    }
    #region  单例
    private static readonly ManagerResource _instance = new ManagerResource();
    #endregion  单例
}
