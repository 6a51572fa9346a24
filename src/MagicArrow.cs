/*
 * Stretched arrow visual. Init places the head at the start point. SetTarget then moves the head
 * to the end point, points head and shaft at it, and stretches the shaft and its texture tiling to
 * the distance.
 */
using UnityEngine;

public class MagicArrow : MonoBehaviour
{
	public Transform arrowHead;
	public Transform arrowShaft;
	public Renderer arrowShaftRender1;
	public Renderer arrowShaftRender2;

	Vector3 startPos;
	Vector3 velocity;
	Quaternion rotation;
	Vector3 distance;
	
	public MagicArrow() {}
	
	public void Init(Vector3 pos)
	{
		startPos = pos;
		distance = Vector3.one;
		
		arrowHead.position = pos;
		arrowShaft.localScale = distance;
		gameObject.SetActive(true);
	}
	
	public void SetTarget(Vector3 pos)
	{
		velocity = pos - startPos;
		// When the start and end points are the same, the arrow stays as Init left it.
		if(velocity == Vector3.zero) return;
		
		rotation = Quaternion.LookRotation(velocity);
		float dis = Vector3.Distance(startPos, pos);
		arrowHead.position = pos;
		arrowHead.rotation = rotation;
		arrowShaft.rotation = rotation;
		distance.z = dis;
		arrowShaft.localScale = distance;
		// Example: an end point 4 units away gives a shaft z scale of 4 and tiling of (4, 1), so
		// the texture repeats instead of stretching. Init must run first because it sets the x and
		// y scale to 1.
		arrowShaftRender1.material.mainTextureScale = new Vector2(dis, 1);
		arrowShaftRender2.material.mainTextureScale = new Vector2(dis, 1);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
