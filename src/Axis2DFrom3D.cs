/*
 * Keeps the ui element pinned above this object. Each frame it projects a point Height units above
 * the object through the main camera into the UI camera's world space and scales the element by
 * the ratio of the camera's starting z to its current z. SetShow turns the element on or off, and
 * destroying this component also destroys the element.
 */
using UnityEngine;

public class Axis2DFrom3D : MonoBehaviour
{

    public Transform ui;

    public float Height = 2.0f;
    private bool isShow = false;

    private float startScale;

    // Use this for initialization
    void Start()
    {
        startScale = Camera.main.transform.position.z;
    }

    public bool IsShow()
    {
        return isShow;
    }

    public void SetShow(bool isShow)
    {
        ui.gameObject.SetActive(isShow);
        this.isShow = isShow;
    }


    // Update is called once per frame
    void Update()
    {
        if (ui == null)
            return;
        // The scale follows the camera's z. For example, a start z of -10 and a current z of -20
        // give 0.5, so the ui scale becomes 0.15.
        float scaleSize = startScale / Camera.main.transform.position.z;
        Vector3 tempPos = new Vector3(transform.position.x, transform.position.y + Height, transform.position.z);
        ui.position = WorldToUI(tempPos);
        ui.localScale = new Vector3(0.3f, 0.3f, 0.3f) * scaleSize;
    }

    public static Vector3 WorldToUI(Vector3 pos)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(pos);
        Vector3 p0 = UICamera.lastCamera.ScreenToWorldPoint(p);
        // Forcing z to 0 puts every projected element on the same UI plane, whatever the depth of
        // the screen point.
        p0.z = 0;
        return p0;
    }

    void OnDestroy()
    {
        if (ui != null)
        {
            GameObject.Destroy(ui.gameObject);
        }
    }
}
