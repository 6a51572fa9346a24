/*
 * Stores an integer id set by Init and shows or hides selectObj on request.
 */
using UnityEngine;

public class TypeItem : MonoBehaviour
{

    public GameObject selectObj;
    private int m_id;

    public void Init(int id)
    {
        m_id = id;
    }

    public void SetSelect(bool isActive)
    {
        selectObj.SetActive(isActive);
    }

    public int GetId()
    {
        return m_id;
    }
}
