// Stand-in for NGUI 3: EventDelegate, UIEventListener, UIButton and UICamera (events and the click).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;
    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    // Calls the method of that name (public or not, no parameters) on target: what prefab files use.
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null) { m.Invoke(mTarget, null); return true; }
        }
        Debug.LogWarning("EventDelegate: no method " + mMethodName + "() on " + mTarget.GetType().Name);
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback cb) return mCallback != null && mCallback.Equals(cb);
        if (obj is EventDelegate d)
            return mCallback != null ? mCallback.Equals(d.mCallback) : d.mCallback == null && mTarget == d.mTarget && mMethodName == d.mMethodName;
        return false;
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

    // Runs each delegate in turn; a delegate may change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate ed in list) if (ed != null && ed.Equals(callback)) return ed;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate ed in list) if (ed != null && ed.Equals(ev)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = NGUITools.FindComponent<UIEventListener>(go);
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] bool mEnabled = true;
    [SerializeField] string mNormalSprite;

    // False greys the button out in NGUI (its collider is switched off): UICamera.Click refuses it.
    public bool isEnabled { get { return enabled && mEnabled; } set { mEnabled = value; } }

    // Also shows the sprite on this object's UISprite, as NGUI does in the normal state.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = NGUITools.FindComponent<UISprite>(gameObject);
            if (sprite != null) sprite.spriteName = value;
        }
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); } finally { current = null; }
    }
}

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();
    static bool mNotifying;

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    // The camera of the (first enabled) UICamera, else the main camera.
    public static Camera lastCamera
    {
        get
        {
            foreach (UICamera uc in list)
            {
                if (uc == null || !uc.enabled) continue;
                Camera cam = NGUITools.FindComponent<Camera>(uc.gameObject);
                if (cam != null) return cam;
            }
            return Camera.main;
        }
    }

    // Sends funcName to go's scripts if go is active (no receiver required); a Notify from inside a
    // handler is dropped, as in NGUI.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying || go == null || !go.activeInHierarchy) return;
        mNotifying = true;
        try
        {
            if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally { mNotifying = false; }
    }

    // Stand-in helper (not NGUI): the click the host's `click` command makes, as NGUI's UICamera
    // delivers it after its raycast. Refused (false, nothing sent) unless go is active in the hierarchy
    // and any UIButton on it is enabled; else OnPress(true), OnPress(false) and OnClick go to all of go's scripts.
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        UIButton button = NGUITools.FindComponent<UIButton>(go);
        if (button != null && !button.isEnabled) return false;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        return true;
    }
}
