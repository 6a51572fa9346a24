/*
 * Shows a countdown widget pinned to a world point. Init stores the point and the duration, resets
 * the elapsed time and places the widget. Each Update adds the frame time, writes the remaining
 * whole seconds, drains the sprite fill and repositions and rescales the widget through
 * Axis2DFrom3D.WorldToUI and the camera z ratio.
 */
using UnityEngine;

public class ToolCountdown : MonoBehaviour
{
    public UISprite uipercent;
    public UILabel uiTime;

    private Vector3 tempPosition;
    private float scaleCache;
    private float showTime;
    private float totalTime;

    // Use this for initialization
    void Start()
    {
        scaleCache = Camera.main.transform.position.z;
    }

    public void Init(Vector3 position, float totalTime)
    {
        tempPosition = position;
        this.totalTime = totalTime;
        showTime = 0;
        transform.position = Axis2DFrom3D.WorldToUI(tempPosition);
    }

    // Update is called once per frame
    void Update()
    {
        showTime += Time.deltaTime;
        float tempTime = showTime / totalTime;

        // Adding 1 before truncating shows a rounded-up count. With a total of 5, an elapsed 0.3
        // shows 5 and an elapsed 4.9 shows 1.
        uiTime.text = ((int)(totalTime - showTime + 1)).ToString();
        uipercent.fillAmount = 1 - tempTime;

        float scaleSize = scaleCache / Camera.main.transform.position.z;

        transform.position = Axis2DFrom3D.WorldToUI(tempPosition);
        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f) * scaleSize;
    }
}
