/*
 * Destroys a GameObject after a delay. Get reuses this component on the object or adds one, then
 * Begin schedules DestorySelf with Invoke, and DestorySelf destroys the whole GameObject.
 */
using UnityEngine;

public class ToolDelayDestory : MonoBehaviour
{
    public static void Get(GameObject go,float delay)
    {
        ToolDelayDestory tdd = go.GetComponent<ToolDelayDestory>();
        if(tdd==null)
        {
            tdd=go.AddComponent<ToolDelayDestory>();
        }
        tdd.Begin(delay);
    }

    private void Begin(float delay)
    {
        Invoke("DestorySelf",delay);
    }

    private void DestorySelf()
    {
        Destroy(gameObject);
    }
}
