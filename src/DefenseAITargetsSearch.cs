/*
 * Base for searches that collect several targets on one side. Update runs SearchTargetR when
 * searchDirection is positive and SearchTargetL otherwise, including 0, at most once per cooldown.
 * It calls JobFinished on success.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DefenseAITargetsSearch : DefenseAIBase
{
    public List<GameObject> targets;
    public int searchDirection;
    protected Transform searchPivot;
    protected float searchRadius;
    protected int layerMask;

    float time;
    float searchCD;

    protected abstract bool SearchTargetR();
    protected abstract bool SearchTargetL();

    public void Init(Transform pivot, float radius, float cd, int mask)
    {
        searchPivot = pivot;
        searchRadius = radius;
        searchCD = cd;
        layerMask = mask;
    }

    void Update()
    {
        if (Time.time - time > searchCD)
        {
            bool isSucceed;
            if(searchDirection > 0)
            {
                isSucceed = SearchTargetR();
            }
            else
            {
                isSucceed = SearchTargetL();
            }
            if (isSucceed)
            {
                JobFinished();
            }
            // The timestamp is reset after every search, successful or not.
            time = Time.time;
        }
    }

}
