/*
 * Base for components that look for one target. Init stores the pivot, radius, cooldown and layer
 * mask, and Update runs SearchTarget at most once per cooldown, calling JobFinished when it
 * succeeds.
 */
using UnityEngine;

public abstract class DefenseAISearch : DefenseAIBase
{
    public GameObject target;
    protected Transform searchPivot;
    protected float searchRadius;
    protected int layerMask;
    float time;
    float searchCD;
    protected abstract bool SearchTarget();

    public void Init(Transform pivot, float radius, float cd, int mask)
    {
        searchPivot = pivot;
        searchRadius = radius;
        searchCD = cd;
        layerMask = mask;
    }

    void Update()
    {
        // time starts at 0, so the first search runs only once Time.time exceeds searchCD.
        if (Time.time - time > searchCD)
        {
            if (SearchTarget())
            {
                JobFinished();
            }
            // The timestamp is reset whether or not a target was found, so a failed search also
            // waits out the cooldown.
            time = Time.time;
        }
    }

}
