/*
 * Toggles tower AI components on and off; JobFinished disables the component and then calls the
 * one stored finish callback, which each AddFinishAction call replaces.
 */
using UnityEngine;

public class DefenseAIBase : MonoBehaviour {
	protected System.Action _finished;

	public void AddFinishAction( System.Action _action)
	{
		_finished = _action;
	}

	public virtual void Active()
	{
		this.enabled = true;
	}

	public virtual void Disabled()
	{
		this.enabled = false;
	}

	protected virtual void JobFinished()
	{
		Disabled ();
		if (_finished != null) {
			_finished ();
		}
	}
}
