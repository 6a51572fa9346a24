/*
 * A homing knockback projectile: SetTarget arms it, Update steers it toward the target each frame,
 * and on arrival OnHitTarget pushes the target sideways away from the launch point, stopping short
 * of walls. It then raises a repel event and, if set, a splash-damage event, hides the bullet and
 * returns it to the asset pool a second later. Update and OnHitTarget share the tracking flag, so
 * a target that dies mid-flight gets no effect.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

/// <summary>
/// View boxer bullet.
/// </summary>
public class ViewBoxerBullet : View {
	//儲存作用對象
	public GameObject ball;
	public ParticleSystem eff;
	private GameObject m_target = null;
	private ViewUnit m_enemyView = null;
	private Vector3 m_targetPos;
	Transform m_t;
	bool m_bTrack =false;
	Vector3 m_startPos;
	/// <summary>
	/// Largest push distance given by SetTarget; it is also the length of the wall probe.
	/// </summary>
	float m_fTargetDis;

	void Start () 
	{
		m_t = transform;

		m_startPos = transform.position;
	}
	
	void Update () 
	{
		// Stays idle until SetTarget supplies a target.
		if (!m_target)
			return;

		// Tracking stops once the target is no longer alive, and the bullet then finishes at the
		// last recorded position.
		if (!m_enemyView.isAlive)
		{
			m_bTrack = false;

		}


		if (m_bTrack)
		{
			m_targetPos = m_target.transform.position;
		}

			m_t.LookAt (m_targetPos);
			m_t.position = Vector3.MoveTowards(m_t.position,m_targetPos,((ModelBullet)_myModel).flyingSpeed*Time.deltaTime);
			
			// DelayReclaimed disables this component, so Update, and with it this hit, runs at
			// most once per flight.
			if(Vector3.Distance(m_t.position,m_targetPos) <=1)
			{
				OnHitTarget ();
			}
	}
	
	private void OnHitTarget()
    {
        if (m_bTrack)
        {
            Model _M = m_target.transform.GetComponent<View>().MyModel;

            // Zeroing y and z leaves only x, so after Normalize x is exactly 1 or -1, or the
            // vector is zero when launch point and target share an x. That is why the equality
            // tests below work.
            Vector3 _dir = m_target.transform.position - m_startPos;
            _dir.y = 0;
            _dir.z = 0;
            _dir.Normalize();

            float fDis = m_fTargetDis;
            Vector3 _V = m_target.transform.position + _dir * fDis;

            Vector3 _vp = m_target.transform.position;
            _vp.y++;
            RaycastHit _WallHit;
            // The probe starts one unit above the target's position.
            if (Physics.Raycast(_vp, _dir, out _WallHit, m_fTargetDis, 196608))
            {
                // Example: a wall hit 4 units from the target gives a push of 3, which keeps one
                // unit of clearance.
                fDis = Vector3.Distance(_WallHit.point, m_target.transform.position) - 1;

                _V = m_target.transform.position + _dir * fDis;

                if (_dir.x == -1)
                {
                    if (_V.x < _WallHit.point.x + 1)//不要回撞進牆 +1
                    {
                        _V.x = _WallHit.point.x + 1;
                    }
                }
                else if (_dir.x == 1) //不要回撞進牆-1
                {
                    if (_V.x > _WallHit.point.x - 1)
                    {
                        _V.x = _WallHit.point.x - 1;
                    }
                }
            }
            m_target.transform.position = _V;
            if (((ModelBullet)_myModel).splashDamage > 0)
                NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked, _M, ((ModelBullet)_myModel).splashDamage);
            NotifyManager.RaiseEvent(EventTypes.UnitBeRepel, _M, fDis, (int)_dir.x);
        }
        StartCoroutine(DelayReclaimed(1.0f));
	}
	
	protected IEnumerator DelayReclaimed(float delay)
	{
		this.enabled = false;
		ball.SetActive (false);
		eff.Stop();
		yield return new WaitForSeconds(delay);
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(((ModelBullet)_myModel).BulletPath, gameObject);
		BeReclaimed();
	}
	
	public void SetTarget(GameObject _target, float fTargetDis)
	{
		m_target = _target;
		m_enemyView = _target.GetComponent<ViewUnit> ();
		m_fTargetDis = fTargetDis;
		m_startPos = transform.position;
		m_bTrack = true;
		transform.LookAt (m_target.transform.position);
		ball.SetActive (true);
		eff.Play();
		this.enabled = true;
	}
}
