/*
 * Damage ball. Init stores the damage and hides the ball at its parent's origin, and Move launches
 * it and stops it after sec. Each trigger it enters raises MagicAttack with that collider's parent
 * model and the damage.
 */
using UnityEngine;
using Core.MVC;

public class MagicBall : MonoBehaviour
{
	public ParticleSystem particle;
	int damage;
	
	public MagicBall() {}
	
	public void Init(int damage)
	{
		this.damage = damage;
		gameObject.SetActive(false);
		transform.localPosition = Vector3.zero;
	}
	
	public void Move(Vector3 velocity, float sec)
	{
		gameObject.SetActive(true);
		rigidbody.velocity = velocity;
		Invoke("Disappear", sec);
	}
	
	public void OnTriggerEnter(Collider c)
	{
		NotifyManager.RaiseEvent(EventTypes.MagicAttack, new object[]{(c.transform.parent.GetComponent<View>()).MyModel, damage});
	}
	
	public void Disappear()
	{
		rigidbody.velocity = Vector3.zero;
		// The object stays active; only its motion and particles stop.
		particle.Stop();
	}
}
