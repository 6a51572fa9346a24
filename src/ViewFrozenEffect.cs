/*
 * Frozen particle effect. Init starts it with a duration and an optional block. Update stops it
 * when the time runs out or the block dies, and half a second later it returns itself to the pool
 * under effID.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewFrozenEffect : View
{
	public ParticleSystem part;
	string effID;
	float startTime;
	float time;
	ViewBlock viewBlock;
	
	public ViewFrozenEffect() {}
	
	public void Init(float time, string effId, ViewBlock viewBlock)
	{
		effID = effId;
		part.Play();
		enabled = true;
		
		startTime = Time.time;
		this.time = time;
	
		this.viewBlock = viewBlock;
	}
	
	void Update()
	{
		if (enabled) {
			// With a null viewBlock, only the timer can end the effect.
			if (Time.time - startTime > time || (viewBlock && viewBlock._isLive == false)) {
				enabled = false;
				part.Stop();
				Invoke("BeRemoved", 0.5f);
			}
		}
	}
	
	protected void BeRemoved()
	{
		AssetPrefabFactory.Instance.ReclaimAsset(effID, gameObject);
		BeReclaimed();
	}
}
