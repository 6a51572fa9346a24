using UnityEngine;

/// <summary>
/// A manager that exists once: the first use makes its GameObject, kept across scene loads.
/// </summary>
public class ToolSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<T>();
            }
            return s_instance;
        }
    }

    public virtual void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this as T;
        }
    }
}
