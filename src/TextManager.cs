using UnityEngine;

/// <summary>
/// The talk text of the preview scene, on PreviewManager's object.
/// </summary>
public class TextManager : MonoBehaviour
{
    public void hide()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
