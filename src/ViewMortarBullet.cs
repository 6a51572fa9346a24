/*
 * A lobbed shell. SetTarget fixes the start and end points in the z=0 plane, the height of the
 * arc's peak and the total flight time. Each frame, Update places the shell on a parabola in y
 * while moving it at a steady rate in x. It explodes near the end point or below y=0, spawning a
 * pooled effect, returning itself to the pool and raising range damage at its final position.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;
/// <summary>
/// View mortar bullet.
/// </summary>
public class ViewMortarBullet : View
{
	public GameObject m_MissileObj;
	public ParticleSystem m_MissileAnmObj;
	private Vector3 m_Start; //起排點GridPostion
	private Vector3 m_End; //目標GridPosition
	
	bool m_bTrack =false;
	bool m_bFly =false;

	private float m_DownTime; //總飛行時間
	private float m_OffsetX = 0; //水平位移
    private float m_StartTime = 0; //起始時間
    private float m_Speed = 25f;//初速度（垂直方向）
    private const float FlyHighDefault = 12;
    private float m_flyHigh = FlyHighDefault;//飛行高度（最大高度）
    private float m_ElapsedTime; //已飛行時間
    private float m_Height; //當前高度
	
	public override void Init(Model m)
	{
		base.Init(m);
	}

	public void SetTarget( Vector3 _Target)
	{
		m_StartTime = Time.time;
		m_Start = transform.position;
		m_Start.z = 0;
		
		m_End = _Target;
		m_End.z = 0;
		
		m_MissileObj.SetActive (true);
		m_MissileAnmObj.Play ();
		
		m_flyHigh = FlyHighDefault;
		// A target more than 12 units higher raises the peak to the target's height, which makes
		// the falling part of the flight time zero.
		if (m_End.y - m_Start.y > m_flyHigh) {
			m_flyHigh = m_End.y - m_Start.y; //飛行高度設置為目的高度
		}

		transform.position = m_Start;

		// Gravity is v²/(2h), so the climb takes 2h/v and the drop takes sqrt(2·fall/g). Example:
		// with h=12, v=25 and equal heights, the shell takes 0.96 s up and 0.96 s down, 1.92 s in
		// total.
		m_DownTime = 2*m_flyHigh/ m_Speed+Mathf.Sqrt(2 * (m_Start.y-m_End.y+m_flyHigh)/(m_Speed*m_Speed/(2*m_flyHigh)));
		m_bFly = true;
	}
	
	void Update () 
	{
		if (!m_bFly) {
			return;
		}

		if(Vector3.Distance(transform.position,m_End) <1.5)
		{
			MissileExplode ();
			return;
		}
		
		if (m_bFly) 
		{
			m_ElapsedTime = Time.time-m_StartTime;
			m_OffsetX =( m_Start.x - m_End.x)/m_DownTime*m_ElapsedTime;
			// Height is v·t − g·t²/2, which peaks at h when t = 2h/v.
			m_Height =( 2 * m_Speed - m_ElapsedTime*(m_Speed*m_Speed/(2*m_flyHigh)))*m_ElapsedTime/2;

			transform.position =new Vector3(m_Start.x - m_OffsetX,m_Start.y+m_Height,0);
		}

		if (transform.position.y < 0) {
			MissileExplode ();
		}
	}

	private void MissileExplode()
	{
		m_bFly = false;
		m_MissileObj.SetActive (false);
		m_MissileAnmObj.Stop ();

		string _AssetPath = "Missile/Prefab/MissileEffect";
		GameObject _MissileEft = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset (_AssetPath);
		_MissileEft.transform.position = transform.position;
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset (_AssetPath, _MissileEft,1.0f);
		ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(((ModelBullet)_myModel).BulletPath, gameObject);
		NotifyManager.RaiseEvent(EventTypes.UnitByRangeDamage,transform.position,_myModel);
		ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_bomb", null);
	}
}
