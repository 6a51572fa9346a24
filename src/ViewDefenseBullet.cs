/*
 * A homing projectile like the boxer bullet but without knockback. Update chases the target until
 * it is within one unit. OnHitTarget then shows a hit animation and raises splash damage if the
 * target was still alive. After one second the animation is hidden and the bullet goes back to the
 * pool.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

/// <summary>
/// View defense bullet.
/// </summary>
public class ViewDefenseBullet : View 
{
	//儲存作用對象
	public GameObject ball; //白球
	public ParticleSystem eff;  //光
	public GameObject HitEff; //Ani
	private Transform m_target = null;
	private ViewUnit m_enemyView = null;
	private Vector3 m_targetPos;
	Transform m_t;
	bool m_bTrack =false;
	
	void Start () 
	{
		m_t = transform;
	}
	
	void Update () 
	{
		if (!m_target)
			return;
		
		// Once the target dies, the bullet keeps flying to the last position it recorded.
		if (!m_enemyView.isAlive)
		{
			m_bTrack = false;
		}	
		
		if (m_bTrack)
		{
			m_targetPos = m_target.position;
		}
		
		m_t.LookAt (m_targetPos);
		m_t.position = Vector3.MoveTowards(m_t.position,m_targetPos,((ModelBullet)_myModel).flyingSpeed*Time.deltaTime);
		
		if(Vector3.Distance(m_t.position,m_targetPos) <=1)
		{
			OnHitTarget ();
		}
	}
	
	private void OnHitTarget()
	{
		HitEff.SetActive (true); //Ani
		// Damage applies only while tracking; after the target dies, the bullet just plays the
		// hit effect.
		if(m_bTrack)
		{
			Model _M = m_target.transform.GetComponent<View> ().MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,_M,((ModelBullet)_myModel).splashDamage);
		}
		StartCoroutine(DelayReclaimed(1.0f));
	}
	
	protected IEnumerator DelayReclaimed(float delay)
	{
		// Disabling the component stops Update from triggering more hits, while the coroutine
		// keeps running.
		this.enabled = false;
		ball.SetActive (false);
		eff.Stop();
		yield return new WaitForSeconds(delay);
		// The animation is hidden before reclaiming, so the pooled object goes back without it
		// showing.
		HitEff.SetActive (false);//Ani
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(((ModelBullet)_myModel).BulletPath, gameObject);
		BeReclaimed();
	}
	
	public void SetTarget(GameObject _target)
	{
		m_target = _target.transform;
		m_enemyView = _target.GetComponent<ViewUnit> ();
		m_bTrack = true;
		transform.LookAt (m_target.position);
		ball.SetActive (true);
		eff.Play();
		this.enabled = true;
	}
}
