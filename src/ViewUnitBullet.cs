/*
 * Pooled unit bullet. Init reads the damage, pool id and speed from the bullet model, and
 * SetTarget aims and starts the bullet. Update flies it toward the point fixed in SetTarget and
 * damages each wall it passes once. On arrival, OnHitTarget damages the target if it is still
 * alive, and DelayReclaimed hides the bullet and returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

public class ViewUnitBullet : View
{
	public GameObject ball;
	public ParticleSystem eff;

	Transform target;
	Transform tr;
	Vector3 targetPoint;
	private RaycastHit hitInfo;
	private List<Collider> triggeredList;
	float speed;
	int damage;
	string effId;
	string crossEffId;
	
	void Start()
	{
		tr = transform;
	}
	
	/// <summary>
	/// Does nothing until SetTarget has run, and stops once the target object is destroyed.
	/// </summary>
	void Update()
	{
		// 免除击飞后位置判断问题
		if(!target) { return; }
		
		tr.position = Vector3.MoveTowards(tr.position, targetPoint, speed * Time.deltaTime);
		// Arrival counts within 1 unit, so the bullet need not land exactly on the point.
		if (Vector3.Distance(tr.position, targetPoint) <= 1)
		{		
			OnHitTarget();
			return;
		}
		
		// 命中目标 检测自身是否穿越墙壁
		if(Physics.Raycast(tr.position, tr.forward, out hitInfo, 2, (int)Layers.RoomWall) && triggeredList.Contains(hitInfo.collider) == false) {
			// triggeredList keeps each wall collider from being damaged again on later frames of
			// the same flight.
			triggeredList.Add(hitInfo.collider);
			Model tmpModel = hitInfo.collider.transform.parent.GetComponent<View>().MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitAttack, new object[]{tmpModel, damage});
			
			GameObject obj = AssetPrefabFactory.Instance.GetAsset(crossEffId);
			obj.transform.position = hitInfo.point;
			obj.transform.eulerAngles = tr.eulerAngles;
			AssetPrefabFactory.Instance.ReclaimAsset(crossEffId, obj, 1);
		}
	}
	
	public override void Init(Model md)
	{
		base.Init(md);
		damage = (_myModel as ModelBullet).splashDamage;
		effId = (_myModel as ModelBullet).BulletPath;
		speed = (_myModel as ModelBullet).flyingSpeed;
		crossEffId = "Bullet/Prefab/BulletCrossWall";
	}
	
	void OnHitTarget() /// 射击命中目标
	{
		ViewBlock vb = target.GetComponent<ViewBlock>();
		ViewUnit vu = target.GetComponent<ViewUnit>();
		// A building is checked before a unit. A dead target takes no damage, but the bullet is
		// still reclaimed.
		if(vb != null && vb._isLive) {// 建筑
			Model tmpModel = vb.MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitAttack, new object[]{tmpModel, damage});
		}else if(vu != null && vu.isAlive) {// 单位
			NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit, new object[]{vu.MyModel, damage});
		}
		
		StartCoroutine(DelayReclaimed(1));
	}
	
	protected IEnumerator DelayReclaimed(float timeS) /// 延迟回收时间
	{
		// 命中后销毁 击飞时检测不到可能造成 buff死亡特效加载失败异常
		enabled = false;
		ball.SetActive(false);
		eff.Stop();
		yield return new WaitForSeconds(timeS);
		// Returned to the pool under BulletPath, the same key it was taken from.
		AssetPrefabFactory.Instance.ReclaimAsset(effId, gameObject);
		BeReclaimed();
	}
	
	public void SetTarget(Transform pTarget, Vector3 pos)
	{
		target = pTarget;
		targetPoint = pos;
		transform.LookAt(target.position);
		// A fresh list for each shot lets a reused bullet damage walls it hit on an earlier
		// flight.
		triggeredList = new List<Collider>();
		ball.SetActive(true);
		eff.Play();
		// Turns back on the component that DelayReclaimed disabled.
		enabled = true;
	}
}
