/*
 * Pans the edit camera on EditorEvents.CameraMove, subscribing in Awake and unsubscribing in
 * OnDestroy.
 */
using UnityEngine;
using Core.MVC;

public class ManagerEditCamera : MonoBehaviour {
	//摄像机移动控制
	public float scrollFar = 0.0f;			//最远处z值
	public float scrollNear = 0.0f;			//最近处z值
	public float offsetX = 0.0f;				//world中心点x变量
	public float offsetY = 0.0f;				//world中心点y变量
	
	public float scrollSpeed = 800f;			//鼠标滚动的速度

	private Vector3 preMousePos;			//最后移动的指向

	void Awake() {
		NotifyManager.AddEventHandler(EditorEvents.CameraMove, CameraMove);
	}

	void OnDestroy() {
		NotifyManager.RemoveEventHandler(EditorEvents.CameraMove, CameraMove);
	}

	void CameraMove(System.Object[] data) {
		// data[0] is a screen delta. Its world size is measured at depth 30 by subtracting the
		// screen origin's world point, and the camera moves opposite to it.
		Vector3 touchDeltaPosition = (Vector2)data[0];

		touchDeltaPosition.z = 30;
		touchDeltaPosition = Camera.main.ScreenToWorldPoint(touchDeltaPosition) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 30));

		Vector3 newPos = this.transform.position - touchDeltaPosition;
		this.transform.position = LimitPosArea(newPos);
	}

	/// <summary>
	/// With z -30 and zero offsets, x stays within ±18.7 and y within about ±9.95, and both windows
	/// shrink as |z| grows.
	/// </summary>
	Vector3 LimitPosArea(Vector3 newPos) {
		Vector3 pos = newPos;
		
		float limit_lr = -49.3f + 1.02f * Mathf.Abs(pos.z);
		float limit = - limit_lr;
		
		float limit_ud = -27.272728f + 0.57735f * Mathf.Abs(pos.z);
		float limit_y = -limit_ud;

		pos.x = Mathf.Clamp(pos.x, limit_lr + offsetX, limit + offsetX);
		pos.y = Mathf.Clamp(pos.y, limit_ud + offsetY, limit_y+offsetY);
		return pos;
	}

	// Update is called once per frame
	void LateUpdate () {
	}
}
