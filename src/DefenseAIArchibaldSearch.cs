/*
 * Finds the nearest collider on the mask within searchRadius of searchPivot, measured from this
 * object's own position, and stores it as target; on a tie the earlier collider is kept.
 */
using UnityEngine;
using System.Linq;

//亚基巴德塔查找
public class DefenseAIArchibaldSearch : DefenseAISearch {

	private Collider[] _colliders;

	protected override bool SearchTarget()
	{
		_colliders = Physics.OverlapSphere( searchPivot.position , searchRadius , layerMask);
		if( _colliders.Length != 0 ) {
			Collider min = _colliders.Aggregate( (a,x) => Vector3.Distance( x.transform.position , this.transform.position) 
				< Vector3.Distance( a.transform.position , this.transform.position) ? x : a);
			target = min.gameObject;
			return true;
		}
		return false;
	}
}
