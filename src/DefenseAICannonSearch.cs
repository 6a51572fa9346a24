/*
 * Finds the nearest collider inside the search sphere that lies within a shallow slope of
 * searchPivot. Colliders lying below the pivot are measured from their top edge.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DefenseAICannonSearch : DefenseAISearch
{
    Collider[] colliders;
    List<Collider> colliderList;

    float hitSlope = 0.47f;

    protected override bool SearchTarget()
    {
        colliders = Physics.OverlapSphere(searchPivot.position, searchRadius, layerMask);
        colliderList = colliders.Where(a =>
        {
            float deltaY;
            // A collider below the pivot counts from its top, using position plus its bounds
            // height. For example, with the pivot at y = 5 and a collider at y = 2 with height 2,
            // deltaY is -1, so the slope uses 1 rather than 3.
            if (a.transform.position.y < searchPivot.position.y)
            {
                deltaY = a.transform.position.y + a.bounds.size.y - searchPivot.position.y;
            }
            else
            {
                deltaY = a.transform.position.y - searchPivot.position.y;
            }
            // dx is taken from searchPivot, and a dx of 0 gives infinity or NaN, both of which
            // fail the test.
            return (Mathf.Abs(deltaY) / Mathf.Abs(a.transform.position.x - searchPivot.position.x) <= hitSlope);
        }).ToList();
        if (colliderList.Count != 0)
        {
            // Nearness is measured from this transform, not searchPivot, and a tie keeps the
            // earlier collider.
            Collider dest = colliderList.Aggregate((x, y) => Vector3.Distance(y.transform.position, transform.position) < Vector3.Distance(x.transform.position, transform.position) ? y : x);
            target = dest.gameObject;
            return true;
        }
        return false;
    }

}
