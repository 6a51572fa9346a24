using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ToolExtensionMethod
{
    /// <summary>
    /// 对集合中的每个元素都执行该操作 linq形式
    /// </summary>
    public static void ApplyAllItem<T>(this IEnumerable<T> collection, Action<T> action)
    {
        foreach (var p in collection)
        {
            action(p);
        }
    }
    /// <summary>
    /// 用;分割的字符转换成int数组
    /// </summary>
    public static int[] ToIntArray(this string str)
    {
        // Any empty or non-numeric field throws, including an empty string.
        return Array.ConvertAll(str.Split(new char[1] { ';' }), delegate(string s) { return int.Parse(s); });
    }
    /// <summary>
    /// 用;分割的字符转换成string数组
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string[] ToStringArray(this string str)
    {
        return str.Split(new char[1] { ';' });
    }
    /// <summary>
    /// int数组的扩展，转换为使用“;”隔开的字符串
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public static string ArrayToString(this int[] array)
    {
        // Builds "a;b;" and then strips the last separator; an empty array gives "".
        string result = string.Empty;
        for(int i =0;i<array.Length;i++)
        {
            result += array[i];
            result += ";";
        }
        if (array.Length > 0)
        {
            result = result.Remove(result.LastIndexOf(";"));
        }
        return result;
    }

    /// <summary>
    /// 扩展vector3 方法，使用屏幕坐标获取场景坐标
    /// </summary>
    public static Vector3 ToScenePos(this Vector3 v3)
    {
        Vector3 pos = v3;
        // Setting z to minus the camera z maps the screen point onto the world z = 0 plane.
        pos.z = -Camera.main.transform.position.z;
        return Camera.main.ScreenToWorldPoint(pos);
    }
    /// <summary>
    /// 扩展GameObject方法，挂载脚本
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <param name="enable">若脚本已挂载，设置比enabled属性</param>
    /// <returns></returns>
    public static T Get<T>(this GameObject go,bool enable=true) where T : MonoBehaviour 
    {
        T t = go.GetComponent<T>();
        if (t == null)
        {
            t = go.AddComponent<T>();
        }
        // enabled is always overwritten, including on a component that already exists.
        t.enabled = enable;
        return t;
    }
}
