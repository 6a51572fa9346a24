/*
 * Shakes a transform, which is this object's own unless another is assigned. For shake seconds it
 * offsets the local position by a random point within a sphere of radius amount each frame, then
 * puts the transform back where it started.
 */
using UnityEngine;

public class ObjectShake : MonoBehaviour 
{
    public Transform camTransform;
    float shake;
    private float shakeAmount = 0.7f;
    private float decreaseFactor = 1.0f;
    Vector3 originalPos;
    bool isShaking;
    void Awake()
    {
        if (camTransform == null)
            camTransform = base.GetComponent(typeof(Transform)) as Transform;
    }
    public void Init(float shake, float amount)
    {
        if (isShaking)//如果当前震动了，则不在震动了，否则会很模糊
        {
            // A call during a shake only resets the remaining time. The first originalPos is kept,
            // so the object still returns to its true rest position.
            this.shake = shake;          
            return ;
        }
        else
        {
            originalPos = camTransform.localPosition;
            isShaking = true;
            this.shake = shake;
            shakeAmount = amount;
        }
        
        
    }

    void Update()
    {
        if (!isShaking) return;
        if (shake > 0)//如果还要震动则
        {  
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;       
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0f;
            camTransform.localPosition = originalPos;
            isShaking = false ;
        }
    }
}
