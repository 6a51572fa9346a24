using UnityEngine;

/// <summary>
/// A click listener that hands its button and a fixed number to the handler.
/// </summary>
public class UIBtnListener : MonoBehaviour
{
    public delegate void IntDelegate(GameObject go, int value);

    private IntDelegate onClick;
    private int value;

    public static UIBtnListener Get(GameObject go)
    {
        UIBtnListener listener = go.GetComponent<UIBtnListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIBtnListener>();
        }
        return listener;
    }

    public void SetClickListener(IntDelegate onClick, int value)
    {
        this.onClick = onClick;
        this.value = value;
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject, value);
        }
    }
}
