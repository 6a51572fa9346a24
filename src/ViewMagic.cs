using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewMagic : ViewMissile
{
	public ViewMagic() {}
	
	/// <summary>
	/// The base Init is not called and the model is assigned directly. A range type of 3 is thrown
	/// along an arc like a missile; any other type hits at Dist at once.
	/// </summary>
	public override void Init(Model md)
	{
		_myModel = md;
		string[] range = (_myModel as ModelMagic).CastleProp.closeEffect.Split(new char[]{';'});
		int rangeType  = int.Parse(range[0]);
		if(rangeType == 3) {// 需要显示 丢苹果提示
			isOnMove = true;
			indicator.SetActive(true);
			trailParticle.Play();
			ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/apple_drop");
			CalculateAngle((_myModel as ModelMagic).Start, (_myModel as ModelMagic).Dist);
		}else {
			indicator.SetActive(false);
			trailParticle.Stop();
			// 直接出现在指定位置
			transform.position = (_myModel as ModelMagic).Dist;
			// Recycled after half a second, with the attack event raised at the same moment.
			AssetPrefabFactory.Instance.ReclaimAsset((_myModel as ModelMagic).strMagicName, gameObject, 0.5f);
			NotifyManager.RaiseEvent(EventTypes.MagicAttack, new object[]{(_myModel as ModelMagic).Dist, _myModel});
		}
	}
	
	/// <summary>
	/// Unlike the base missile, there is no screen shake or explosion sound, and it raises
	/// MagicAttack instead of MissileExplode.
	/// </summary>
	public override void MissileExplode()
	{
		indicator.SetActive(false);
		trailParticle.Stop();
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		
		string effId = (_myModel as ModelMagic).strMagicEffectName;
		GameObject obj = AssetPrefabFactory.Instance.GetAsset(effId);
		obj.transform.position = transform.position;
		AssetPrefabFactory.Instance.ReclaimAsset(effId, obj, 1f);
		
		AssetPrefabFactory.Instance.ReclaimAsset((_myModel as ModelMagic).strMagicName, gameObject, 1.5f);
		NotifyManager.RaiseEvent(EventTypes.MagicAttack, new object[]{transform.position, _myModel});
	}
}
