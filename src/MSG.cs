/*
 * Holds one Msg component, found or created on the ManagerMain GameObject the first time Instance
 * is read. OnPayBack passes each string it receives on to the onCallBack handler.
 */
using UnityEngine;
using System;

public class Msg : MonoBehaviour
{
    private static Msg _msg;
    public static Msg Instance
    { 
        get 
        {
            if (_msg == null)
            {
                var go = GameObject.Find("ManagerMain");
                if (go == null)
                {
                    go = new GameObject("ManagerMain");
                }
                _msg = go.GetComponent<Msg>();
                if (_msg == null)
                {
                    _msg = go.AddComponent<Msg>();
                }
            }
            return _msg; 
        } 
    }

    public  Action<string> onCallBack;

    public void OnPayBack(string str)
    {
        Debug.Log("----onCallBack----");
        if (onCallBack != null) { Debug.Log("----onCallBack no null----"); }
        // If no handler is set, the string is dropped after the log lines.
        if (onCallBack != null)
        {
            onCallBack(str);
        }
    }
}
