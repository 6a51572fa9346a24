/*
 * Tornado bullet hit. OnHitTarget casts two rays along direction, from m_pos0 and m_pos1, and
 * pushes each unit or building they cross repelRange further along, stopping short of any wall in
 * the way. For each one it raises UnitBeAttacked when splashDamage is positive, and always raises
 * UnitBeRepel with the distance actually used. The second cast runs after the first pass has moved
 * things, so it sees their new positions.
 */
using UnityEngine;
using Core.MVC;

/// <summary> 龙卷风子弹 /// </summary>
public class ViewTornadoBullet : ViewFireBullet
{
	// 击退距离
	public float repelRange;

	public ViewTornadoBullet() {}

	public override void OnHitTarget(float range)
	{
		// A zero or negative range hits nothing.
		if(range <= 0) {return;}
		RaycastHit[] hitInfoAry = Physics.RaycastAll(m_pos0, Vector3.right * direction, range, (int)Layers.Military);
		for (int i = 0; i < hitInfoAry.Length; i++) {
			View view = hitInfoAry[i].transform.gameObject.transform.GetComponent<View>();
			if(view == null) continue;// 单位或者建筑下层都挂载着视图, 获取不到说明碰到非单位或非建筑
			Model model = hitInfoAry[i].transform.gameObject.transform.GetComponent<View>().MyModel;
			
			float range2 = repelRange;
			Vector3 pos = hitInfoAry[i].transform.position + Vector3.right * direction * repelRange;
			// 墙壁遮挡: 检测到墙壁时射击范围缩短到墙壁前
			RaycastHit wallRayHit;
			if(Physics.Raycast(hitInfoAry[i].transform.position, Vector3.right * direction, out wallRayHit, repelRange, 196608)) {
				// Example: direction 1, a unit at x 0, repelRange 5 and a wall hit at x 3 give
				// range2 = 2 and a new x of 2.
				range2 = Vector3.Distance(wallRayHit.point, hitInfoAry[i].transform.position) - 1;
				pos = hitInfoAry[i].transform.position + Vector3.right * direction * range2;
				if(direction == -1) {// 防止黑白位置错乱 黑 -1
					// Clamps x to at least 1 unit short of the wall hit point, on the unit's side
					// of the wall.
					if(pos.x < wallRayHit.point.x + 1) {
						pos.x = wallRayHit.point.x + 1;
					}
				}else if(direction == 1) {// 防止黑白位置错乱 白 1
					if(pos.x > wallRayHit.point.x - 1) {
						pos.x = wallRayHit.point.x - 1;
					}
				}
			}

			// The transform is moved directly; listeners get range2 and direction through
			// UnitBeRepel.
			hitInfoAry[i].transform.position = pos;
			if((_myModel as ModelBullet).splashDamage > 0) {
				NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked, new object[]{model, (_myModel as ModelBullet).splashDamage});
			}
			NotifyManager.RaiseEvent(EventTypes.UnitBeRepel, new object[]{model, range2, direction});
		}
		
		// Same handling as the first pass, for the ray from m_pos1.
		hitInfoAry = Physics.RaycastAll(m_pos1, Vector3.right * direction, range, (int)Layers.Military);
		for (int i = 0; i < hitInfoAry.Length; i++) {
			View view = hitInfoAry[i].transform.gameObject.transform.GetComponent<View>();
			if(view == null) continue;// 单位或者建筑下层都挂载着视图, 获取不到说明碰到非单位或非建筑
			Model model = hitInfoAry[i].transform.gameObject.transform.GetComponent<View>().MyModel;
			
			float range2 = repelRange;
			Vector3 pos = hitInfoAry[i].transform.position + Vector3.right * direction * repelRange;
			// 墙壁遮挡: 检测到墙壁时射击范围缩短到墙壁前
			RaycastHit wallRayHit;
			if(Physics.Raycast(hitInfoAry[i].transform.position, Vector3.right * direction, out wallRayHit, repelRange, 196608)) {
				range2 = Vector3.Distance(wallRayHit.point, hitInfoAry[i].transform.position) - 1;
				pos = hitInfoAry[i].transform.position + Vector3.right * direction * range2;
				if(direction == -1) {// 防止黑白位置错乱 黑 -1
					if(pos.x < wallRayHit.point.x + 1) {
						pos.x = wallRayHit.point.x + 1;
					}
				}else if(direction == 1) {// 防止黑白位置错乱 白 1
					if(pos.x > wallRayHit.point.x - 1) {
						pos.x = wallRayHit.point.x - 1;
					}
				}
			}

			hitInfoAry[i].transform.position = pos;
			if((_myModel as ModelBullet).splashDamage > 0) {
				NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked, new object[]{model, (_myModel as ModelBullet).splashDamage});
			}
			NotifyManager.RaiseEvent(EventTypes.UnitBeRepel, new object[]{model, range2, direction});
		}
	}
}
