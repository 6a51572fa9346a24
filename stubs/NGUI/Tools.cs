// Stand-in for NGUI 3: NGUITools (children, activation, UI sounds).
using UnityEngine;

public static class NGUITools
{
    // Instantiates prefab under parent with a reset local pose and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null) Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject();
        if (parent != null) Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // NGUI's compatibility mode: activating an object whose children are all inactive activates them too.
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
    }


    // Plays the clip once on an AudioSource of the main camera (or of a "NGUITools.PlaySound" object).
    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        if (clip == null) return null;
        Camera cam = Camera.main;
        GameObject host = cam != null ? cam.gameObject : (GameObject.Find("NGUITools.PlaySound") ?? new GameObject("NGUITools.PlaySound"));
        AudioSource source = FindComponent<AudioSource>(host) ?? host.AddComponent<AudioSource>();
        source.PlayOneShot(clip, volume);
        return source;
    }

    // The first T on go, never adding one (a placeholder's GetComponent<T>() would add a T).
    public static T FindComponent<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T[] all = go.GetComponents<T>();
        return all != null && all.Length > 0 ? all[0] : null;
    }
}
