/*
 * Collects every non-box collider on one side of this object within a slope of 1.73, about 60
 * degrees from horizontal. SearchTargetR keeps colliders to the right (+x) and SearchTargetL those
 * to the left. Both refill the inherited targets list in place and always return true, so the base
 * class calls JobFinished after every search, even when nothing is found.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DefenseAITimboSearch : DefenseAITargetsSearch
{
    Collider[] colliders;
    List<Collider> colliderList;

    float hitSlope = 1.73f;

    protected override bool SearchTargetR()
    {
        colliders = Physics.OverlapSphere(searchPivot.position, searchRadius, layerMask);
        // Slope and side are measured from this transform, not searchPivot. A collider directly
        // above or below, where dx is 0, gives infinity or NaN and is dropped.
        colliderList = colliders.Where(a => (Mathf.Abs(a.transform.position.y - transform.position.y) / Mathf.Abs(a.transform.position.x - transform.position.x) <= hitSlope && a.transform.position.x > transform.position.x)).ToList();

        // targets must already hold a list, since it is cleared and refilled rather than replaced.
        targets.Clear();
        if (colliderList.Count != 0)
        {
            for (int i = 0; i < colliderList.Count; ++i)
            {
                // This is an exact type-name test, so BoxCollider hits are left out of the
                // targets.
                if (colliderList[i].GetType().Name.Equals("BoxCollider"))
                {
                    continue;
                }
                targets.Add(colliderList[i].gameObject);
            }
        }
        // This returns true even when no targets were added.
        return true;
    }

    protected override bool SearchTargetL()
    {
        colliders = Physics.OverlapSphere(searchPivot.position, searchRadius, layerMask);
        // This mirrors SearchTargetR but keeps only colliders with x less than this object's x.
        colliderList = colliders.Where(a => (Mathf.Abs(a.transform.position.y - transform.position.y) / Mathf.Abs(a.transform.position.x - transform.position.x) <= hitSlope && a.transform.position.x < transform.position.x)).ToList();

        targets.Clear();
        if (colliderList.Count != 0)
        {
            for (int i = 0; i < colliderList.Count; ++i)
            {
                if (colliderList[i].GetType().Name.Equals("BoxCollider"))
                {
                    continue;
                }
                targets.Add(colliderList[i].gameObject);
            }
        }
        // Like SearchTargetR, this reports success even with an empty list.
        return true;
    }

}
