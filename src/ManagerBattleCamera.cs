/*
 * Moves the battle camera from touch input and publishes input states through NotifyManager.
 * OnMouseDown, OnMouseDrag and OnMouseUp act only with exactly one touch and step a press through
 * Click, Drag or LongPress, panning the camera while dragging. Update handles two-finger pinch
 * zoom along z, and the automatic moves that MoveToLeft, MoveToRight and MovePreview switch on.
 * Every position written here passes through LimitPosArea, which bounds x and y by the current z,
 * and _MState and the mouse fields carry a press across frames.
 */
using UnityEngine;
using Core.MVC;

public class ManagerBattleCamera : MonoBehaviour {
	//摄像机移动控制
	public float scrollFar = 0.0f;			//最远处z值
	public float scrollNear = 0.0f;			//最近处z值
	public float offsetX = 0.0f;				//world中心点x变量
	public float offsetY = 0.0f;				//world中心点y变量

	#region mouse control
	private MouseState _MState;					//上次鼠标状态
	private float timeClick;				//按下的时间
	public float dragMinDist = 5;			//拖动摄像机的最小距离
	public float longPressTime = 1;			//长按的时间阀值
	public float longPressDelta = 0.2f;		//长按的时间间隔
	private float preLongPressed;			//上次长按的时间
	private Vector3 mouseWorldPos;			//拖动时当前鼠标的屏幕坐标
	private Vector3 mousePos;				//记录鼠标按下的位置屏幕坐标
	private Vector3 newPos;					//移动摄像机的世界坐标
	#endregion

	public float scrollSpeed = 800f;			//鼠标滚动的速度

	/// <summary>
	/// MoveToNear clears this, and while it is false Update skips pinch zoom.
	/// </summary>
	private bool _CCtrEnable = true;				//摄像机控制的开关

	#region touch control
	private bool _BOneTouch = false;				//是否是单点触摸
	private bool _BTwoTouch = false;				//是否是两点触摸
	private Vector3 _TwoTouchPosOne;	//两点触摸下的第一个点
	private Vector3 _TwoTouchPosTwo;	//两点触摸下的第二个点

	private Vector3 _SaveOneTouchPos;	//保存的两点触摸的第一个点
	private Vector3 _SaveTwoTouchPos;	//保存的两点触摸的第二个点
	#endregion

	private bool _BCameraAutoMoveBack = false;	//镜头归位
	private bool _BCameraAutoMoveLeft = false;	//镜头左移

	private bool _BCameraAutoMoveRight = false;	//镜头右移
	void MoveToFarthest() {
		this.newPos = this.transform.position;
		this.newPos.z = scrollFar;
		this.transform.position = LimitPosArea(this.newPos);
	}

	void MoveToNear() {
		this.newPos = this.transform.position;
		this.newPos.z = scrollNear;
		this.transform.position = LimitPosArea(this.newPos);
		this._CCtrEnable = false;
	}

	void MoveToLeft() {
		_BCameraAutoMoveLeft = true;
	}

	void MoveToRight() {
		_BCameraAutoMoveRight = true;
	}

	void MovePreview() {
		this._BCameraAutoMoveBack = true;
	}
		
	/// <summary>
	/// Bounds x to [|z|, 2*offsetX - |z|] and y to offsetY ± (27.272728 - 0.57735*|z|), so both
	/// windows shrink as |z| grows. With offsetX 30 and z -10, x stays in [10, 50]; with offsetY 0
	/// and z -20, y stays within about ±15.73.
	/// </summary>
	Vector3 LimitPosArea(Vector3 newPos) {
		Vector3 pos = newPos;

		float limitLeftRightPlaneX = -this.offsetX + Mathf.Abs(pos.z);
		float limit = - limitLeftRightPlaneX;

		float limitDownUpPlaneY = -27.272728f + 0.57735f * Mathf.Abs(pos.z);
		float limitY = -limitDownUpPlaneY;

		pos.x = Mathf.Clamp(pos.x, limitLeftRightPlaneX + offsetX, limit + offsetX);
		pos.y = Mathf.Clamp(pos.y, limitDownUpPlaneY + offsetY, limitY+offsetY);
		return pos;
	}

	#region CameraControl
	void OnMouseDown() {
		int touchCount = Input.touchCount;

		// Presses with two touches are left to the pinch handling in Update.
		if(touchCount != 1) {
			return;
		}

		if(!_BOneTouch) {
			OneTouchBegin();
		}
	}

	void OnMouseDrag() {
		int touchCount = Input.touchCount;
		
		if(touchCount != 1) {
			return;
		}

		if(UIManager.GetInstance().isWindowVisiable && ToolSingleton<LevelManager>.Instance.passMapLevel != (int)SceneID.SceneID_Child_01_01) {
			return;
		}

		if(!_BOneTouch) {
			return;
		}

		//引导拖动
		if(this._MState == MouseState.Guide) {
			// Leaving Guide sets None, which no later branch acts on, so the rest of this press
			// moves nothing.
			if(Vector2.Distance(Input.mousePosition, this.mousePos) > this.dragMinDist) {
				this._MState = MouseState.None;
				NotifyManager.RaiseEvent(EventTypes.GuideMouse, new System.Object[] { Input.mousePosition });
				NotifyManager.RaiseEvent(EventTypes.MouseStateChange, new System.Object[] { this._MState });
			}
		}
		
		if (this._MState == MouseState.Click) {
			//如果单击超出最小距离
			if (Vector2.Distance(Input.mousePosition, this.mousePos) > this.dragMinDist) {
				this._MState = MouseState.Drag;
				bool isToLeft = (Input.mousePosition.x) < this.mousePos.x;

				NotifyManager.RaiseEvent(EventTypes.MouseStateChange, new System.Object[] { this._MState, isToLeft });
			}
			//如果单击超出最小时间
			if(Time.time - this.timeClick > this.longPressTime) {
				// This check still runs after the distance check above switched to Drag, so a
				// press that has both moved and lasted past longPressTime ends this frame as
				// LongPress.
				this._MState = MouseState.LongPress;
				this.preLongPressed = Time.time;

				NotifyManager.RaiseEvent(EventTypes.ClickMouse, new System.Object[] { Input.mousePosition });
				NotifyManager.RaiseEvent(EventTypes.MouseStateChange, new System.Object[] { this._MState });
			}
		}
		
		if (this._MState == MouseState.Drag) {
			//获取当前的屏幕坐标与世界坐标换算使用的深度一致
			//这样在转换时能有正确的x,y值
			this.mousePos.z -= this.transform.position.z;
			
			// mousePos holds z 0 from the last mouse position, so the subtraction above puts both
			// screen points at depth -camera z, the distance to world z 0. With the camera at z
			// -20 the depth is 20.
			this.mouseWorldPos = Input.mousePosition;
			this.mouseWorldPos.z = this.mousePos.z;
			//计算屏幕坐标之间的偏移量 为x，y轴方向上的位移
			//用偏移量来计算摄像机坐标的x，y坐标系数
			Vector3 tempPos = this.transform.position + this.camera.ScreenToWorldPoint(this.mousePos) - this.camera.ScreenToWorldPoint(this.mouseWorldPos);
			this.transform.position = LimitPosArea(tempPos);
			
			this.mousePos = Input.mousePosition;
		}
		
		// While the press is held, LongPress repeats every longPressDelta seconds, 0.2 by default.
		if (this._MState == MouseState.LongPress && Time.time - this.preLongPressed > this.longPressDelta) {
			this.preLongPressed = Time.time;
			NotifyManager.RaiseEvent(EventTypes.LongPress, new System.Object[] { Input.mousePosition });
		}
	}

	void OnMouseUp() {
		if(!_BOneTouch) {
			return;
		}

		// ClickMouse fires on release only for presses that never became Drag or LongPress.
		if(this._MState == MouseState.Click) {
			NotifyManager.RaiseEvent(EventTypes.ClickMouse, new System.Object[] { Input.mousePosition });
		}
		this._BOneTouch = false;
		this._MState = MouseState.None;
		NotifyManager.RaiseEvent(EventTypes.MouseStateChange, new System.Object[] { this._MState });
	}
	#endregion

	#region touchControl
	/// <summary>
	/// One touch begin.
	/// </summary>
	void OneTouchBegin() {
		this._MState = MouseState.Click;
		NotifyManager.RaiseEvent(EventTypes.MouseStateChange, new System.Object[] { this._MState });

		this.timeClick = Time.time;
		this._BOneTouch = true;
		this.mousePos = Input.GetTouch(0).position;
		this._BTwoTouch = false;
	}

	void TwoTouchBegin() {
		// Clearing the one-touch flag makes OnMouseDrag and OnMouseUp ignore a press that a pinch
		// interrupted.
		this._BOneTouch = false;
		this._BTwoTouch = true;
		this._SaveOneTouchPos = Input.GetTouch(0).position;
		this._SaveTwoTouchPos = Input.GetTouch(1).position;
	}
	#endregion

	void Update () {
		// Auto moves are checked in the order back, left, right, and each returns early, so only
		// one runs per frame and touch input waits until it ends.
		if(this._BCameraAutoMoveBack) {
			float z = -10.0f;
			this.newPos = this.transform.position;
			// z falls 10 units per second, 0.2 per frame at a 0.02 s delta, until the lower bound
			// scrollFar holds it.
			this.newPos.z += z * Time.deltaTime;

			this.newPos.z = Mathf.Clamp(this.newPos.z, this.scrollFar, this.scrollNear);

			// The clamped target is stored in mousePos, overwriting the press position. An
			// unchanged position means a bound was hit, which ends the move and raises its event.
			mousePos = LimitPosArea(this.newPos);
			if(transform.position != mousePos) {
				transform.position = mousePos;
			}
			else {
				this._BCameraAutoMoveBack = false;
				NotifyManager.RaiseEvent(EventTypes.CameraMoveToFarthest, new System.Object[0]);
			}

			return;
		}

		if(this._BCameraAutoMoveLeft) {
			float x = -10.0f;
			this.newPos = this.transform.position;
			this.newPos.x += x * Time.deltaTime;

			mousePos = LimitPosArea(this.newPos);
			if(transform.position != mousePos) {
				transform.position = mousePos;
			}
			else {
				this._BCameraAutoMoveLeft = false;
				NotifyManager.RaiseEvent(EventTypes.CameraMoveToLeft, new System.Object[0]);
			}

			return;
		}

		if(this._BCameraAutoMoveRight) {
			float x = 10.0f;
			this.newPos = this.transform.position;
			this.newPos.x += x * Time.deltaTime;
			
			mousePos = LimitPosArea(this.newPos);
			if(transform.position != mousePos) {
				transform.position = mousePos;
			}
			else {
				this._BCameraAutoMoveRight = false;
				NotifyManager.RaiseEvent(EventTypes.CameraMoveToRight, new System.Object[0]);
			}
			
			return;
		}

		if(!this._CCtrEnable) {
			return;
		}

		if(UIManager.GetInstance().isWindowVisiable) {
			return;
		}

		#region touch
		if(Input.touchCount == 2) {
			if (!this._BTwoTouch) {
				TwoTouchBegin();
			}
			
			_TwoTouchPosOne = Input.GetTouch(0).position;
			_TwoTouchPosTwo = Input.GetTouch(1).position;
			
			// This is positive when the fingers spread: a gap 50 pixels wider in one frame at 0.02
			// s moves z by 50*0.02*3 = 3 toward scrollNear.
			float dist = Vector3.Distance(_TwoTouchPosOne, _TwoTouchPosTwo) - Vector3.Distance(_SaveOneTouchPos, _SaveTwoTouchPos);
			this.newPos = this.transform.position;
			this.newPos.z += dist * Time.deltaTime * 3;

			this.newPos.z = Mathf.Clamp(this.newPos.z, this.scrollFar, this.scrollNear);
			this.transform.position = LimitPosArea(this.newPos);

			// Saving this frame's points makes the next change relative to this frame rather than
			// to the pinch start.
			_SaveOneTouchPos = _TwoTouchPosOne;
			_SaveTwoTouchPos = _TwoTouchPosTwo;

			// Either touch ending ends the pinch.
			if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended) {
				this._BTwoTouch = false;
			}
		}
		#endregion
	}
}
