/*
 * A straight-line flame. SetTarget fixes a direction, a range and a width, cuts the range at the
 * first wall in the masks, and stores three ray origins across the width. Each frame, Update moves
 * toward the end point and OnHitTarget casts horizontal rays as long as the distance covered so
 * far, reporting each unit that has a View as attacked. Within one unit of the end, the bullet is
 * disabled and returned to the pool after a second.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

/// <summary>
/// View fire bullet.
/// </summary>
public class ViewFireBullet : View 
{
	//儲存作用對象
	public ParticleSystem eff;
	Vector3 m_targetPos;
	Transform m_t;
	protected Vector3 m_pos0;
	protected Vector3 m_pos1;
	protected Vector3 m_pos2;
	protected int direction; //方向
	/// <summary>
	/// Flight length from launch to end point; the wall check in SetTarget may shorten it.
	/// </summary>
	protected float eachDistance;
	protected float acrossDistance;
	
	void Start () 
	{
		m_t = transform;
	}
	
	void Update () 
	{
		m_t.LookAt (m_targetPos);
		m_t.position = Vector3.MoveTowards(m_t.position,m_targetPos,((ModelBullet)_myModel).flyingSpeed*Time.deltaTime);
		
		// Distance travelled so far is the range minus what remains. Example: with a range of 10
		// and 7 left, the rays reach 3 units.
		float tempDis = eachDistance - Vector3.Distance(m_t.position,m_targetPos);
		// This runs every frame, so a unit inside the covered span is reported again each frame,
		// once for each ray that crosses it.
		OnHitTarget(tempDis);
		
		if(Vector3.Distance(m_t.position,m_targetPos) <=1)
		{
			StartCoroutine(DelayReclaimed(1.0f));
		}
	}
	
	//發射
	public virtual void OnHitTarget(float length)
	{
		if (length <= 0)
			return;
		
		RaycastHit[] hits;
		
		// The rays point along world x, signed by direction, whatever the bullet's rotation; hits
		// without a View are skipped.
		hits = Physics.RaycastAll(m_pos1,Vector3.right * direction,length,(int)Layers.Military);
		
		for(int i = 0;i < hits.Length ;i++)
		{
			View v = hits[i].transform.gameObject.transform.GetComponent<View>();
			
			if(v == null)
				continue;
			
			Model _M = hits[i].transform.gameObject.transform.GetComponent<View> ().MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,_M,((ModelBullet)_myModel).splashDamage);
		}

		hits = Physics.RaycastAll(m_pos0,Vector3.right * direction,length,(int)Layers.Military);
		
		for(int i = 0;i < hits.Length ;i++)
		{
			View v = hits[i].transform.gameObject.transform.GetComponent<View>();
			
			if(v == null)
				continue;
			
			Model _M = hits[i].transform.gameObject.transform.GetComponent<View> ().MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,_M,((ModelBullet)_myModel).splashDamage);
		}

		hits = Physics.RaycastAll(m_pos2,Vector3.right * direction,length,(int)Layers.Military);
		
		for(int i = 0;i < hits.Length ;i++)
		{
			View v = hits[i].transform.gameObject.transform.GetComponent<View>();
			
			if(v == null)
				continue;
			
			Model _M = hits[i].transform.gameObject.transform.GetComponent<View> ().MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,_M,((ModelBullet)_myModel).splashDamage);
		}
		
	}
	
	protected IEnumerator DelayReclaimed(float delay)
	{
		this.enabled = false;
		eff.Stop();
		yield return new WaitForSeconds(delay);
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(((ModelBullet)_myModel).BulletPath, gameObject);
		BeReclaimed();
	}
	
	public void SetTarget(int dir,Vector3 _targetPos,float distance,float length)
	{
		eachDistance = distance;
		this.direction = dir;
		m_targetPos = _targetPos;
		acrossDistance = length;
		
		
		//使用Vector3.right的原因是因为目前火焰只会往左或右發射，2DGame的坐标系中
		//如果火焰使用UT提供的脚本轉向的話 當方向向左時 会導致火焰抖動
		//因此目前的撞擊判定使用Vector3.right的原因是因为所有的偏移都是基于world
		
		//直接發射檢測Wall的射线 發射射线撞擊範圍覆蓋整個長度進行判定 修正Distance的距離 避免越過Wall
		RaycastHit hit;
		
		if(UnityEngine.Physics.Raycast(transform.position,Vector3.right * dir, out hit, eachDistance, 196608))
		{
			// The end point moves to the x of the hit object's transform, not to the hit point.
			// The range then becomes the distance to that end point.
			m_targetPos.x = hit.transform.position.x;
			eachDistance = Vector3.Distance(transform.position,m_targetPos);
		}
		
		transform.LookAt (_targetPos);
		eff.Play();
		this.enabled = true;
		
		// pos0 sits half the width above the launch point, pos1 half the width below, and pos2 on
		// it; a width of 4 gives offsets of +2, -2 and 0.
		m_pos0 = transform.position;
		m_pos0.y += acrossDistance / 2.0f;
		m_pos1 = transform.position;
		m_pos1.y -= acrossDistance / 2.0f;
		m_pos2 =transform.position;
	}
}
