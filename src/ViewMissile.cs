/*
 * Thrown missile. Init shows the indicator, trail and sound, and launches the rigidbody from Start
 * toward Dist on a computed arc. The first collision explodes it. MissileExplode shakes the
 * screen, spawns the explosion effect, returns the missile to the pool and raises MissileExplode
 * with the position and model.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewMissile : View
{
	public GameObject indicator;
	public ParticleSystem trailParticle;

	protected bool isOnMove;
	
	public ViewMissile () {}
	
	public override void Init(Model md)
	{
		base.Init(md);
		isOnMove = true;
		indicator.SetActive(true);
		trailParticle.Play();
		ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_drop");
		CalculateAngle((_myModel as ModelMissile).Start, (_myModel as ModelMissile).Dist);
	}
	
	protected void CalculateAngle(Vector3 source, Vector3 target)
	{
		Vector3 displacement = target - source;
		float gravity = -Physics.gravity.y;
		// The arc is the lower of the two at this fixed speed. Example: a flat target 30 units
		// away gives tan ≈ 0.168 (about 9.5°) and a velocity of about (29.6, 5.0).
		float speed = 30; // 预设投掷时使用的力度
		
		// 先根据图片抛物线的公式求出投掷时的角度
		float tanAngle = (2 * displacement.y + gravity * (speed * speed - displacement.y * gravity - Mathf.Sqrt((displacement.y * gravity - speed * speed) * (displacement.y * gravity - speed * speed) - gravity * gravity * (displacement.x * displacement.x + displacement.y * displacement.y))) * 2 / (gravity * gravity)) / (2 * displacement.x);
		// tanAngle is NaN when the square root's argument is negative, meaning the target is out
		// of reach at speed 30. The missile is then neither placed nor launched.
		if(tanAngle.ToString() == float.NaN.ToString()) {return;}
		
		// 利用三角函数 求出投掷时的方向向量 再乘以力度 可以得到投掷时的初速度向量
		float tmpAngle = Mathf.Atan(tanAngle);
		float horizontalV = Mathf.Cos(tmpAngle) * speed;
		float verticalV = Mathf.Sin(tmpAngle) * speed;
		// z is 0 and displacement.z is not used, so the arc lies in the x-y plane.
		Vector3 velocity = new Vector3(horizontalV, verticalV);
		
		// 设置苹果初始位置
		transform.position = source;
		// 将苹果的速度赋为初速度
		rigidbody.velocity = velocity;
		// 恢复受重力影响
		rigidbody.useGravity = true;
	}
	
	void OnCollisionEnter(Collision c)
	{
		// isOnMove makes each launch explode once, however many collisions follow.
		if(isOnMove) {
			isOnMove = false;
			MissileExplode();
		}
	}
	
	public virtual void MissileExplode() /// 苹果爆炸
	{
		indicator.SetActive(false);
		trailParticle.Stop();
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		
		// The battlefield manager takes precedence; when neither manager exists, the screen does
		// not shake.
		if(ManagerBattlefield.Instance) {
			ManagerBattlefield.Instance.EnableShake();
		}else if(ManagerActivity.Instance) {
			ManagerActivity.Instance.EnableShake();
		}
		
		string effId = (_myModel as ModelMissile).MissileEffectName;
		GameObject obj = AssetPrefabFactory.Instance.GetAsset(effId);
		obj.transform.position = transform.position;
		AssetPrefabFactory.Instance.ReclaimAsset(effId, obj, 1f);
		
		AssetPrefabFactory.Instance.ReclaimAsset((_myModel as ModelMissile).MissileName, gameObject, 1.5f);
		
		// 通知表现主体苹果爆炸 爆炸范围检测由表现主体控制
		NotifyManager.RaiseEvent(EventTypes.MissileExplode, new object[]{transform.position, _myModel});
		ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_bomb");
	}
}
