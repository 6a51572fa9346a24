/*
 * A flame variant that keeps the base class's movement and wall check. On each frame's sweep, it
 * tells every unit it hits to stop moving for RecoveryTime instead of dealing damage.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

/// <summary>
/// View timbo bullet.
/// </summary>
public class ViewTimboBullet : ViewFireBullet {

	public ViewTimboBullet():base()
	{
	}

	//發射
	public override void OnHitTarget(float length)
	{
		if (length <= 0)
			return;
		
		RaycastHit[] hits;
		
		// Rays are cast only from the lower origin (m_pos1) and the centre origin (m_pos2); the
		// upper origin m_pos0 is not used here.
		hits = Physics.RaycastAll(m_pos1,Vector3.right * direction,length,(int)Layers.Military);
		
		for(int i = 0;i < hits.Length ;i++)
		{
			View v = hits[i].transform.gameObject.transform.GetComponent<View>();
			
			if(v == null)
				continue;
			
			Model _M = hits[i].transform.gameObject.transform.GetComponent<View> ().MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitStopMove,_M, ((ModelBullet)_myModel).RecoveryTime);
		}

		hits = Physics.RaycastAll(m_pos2,Vector3.right * direction,length,(int)Layers.Military);
		
		for(int i = 0;i < hits.Length ;i++)
		{
			View v = hits[i].transform.gameObject.transform.GetComponent<View>();
			
			if(v == null)
				continue;
			
			Model _M = hits[i].transform.gameObject.transform.GetComponent<View> ().MyModel;
			NotifyManager.RaiseEvent(EventTypes.UnitStopMove,_M, ((ModelBullet)_myModel).RecoveryTime);
		}
	}
}
