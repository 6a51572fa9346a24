/*
 * Finds the nearest collider inside the search sphere whose slope from this object stays within
 * hitSlope.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DefenseAIBoxerSearch : DefenseAISearch
{
    Collider[] colliders;
    List<Collider> colliderList;

    float hitSlope = 1.2f;
    protected override bool SearchTarget()
    {
        colliders = Physics.OverlapSphere(searchPivot.position, searchRadius, layerMask);
        // The slope is |dy|/|dx| measured from this object's transform, not from searchPivot. For
        // example, dx = 2 and dy = 2 gives 1.0 and passes, while dx = 1 and dy = 2 gives 2 and
        // fails. When dx is 0, the float division gives infinity or NaN, and both fail the test.
        colliderList = colliders.Where(a => (Mathf.Abs(a.transform.position.y - transform.position.y) / Mathf.Abs(a.transform.position.x - transform.position.x) <= hitSlope)).ToList();
        if (colliderList.Count != 0)
        {
            // Aggregate keeps whichever collider is nearer to this transform, and on a tie it
            // keeps the earlier one.
            Collider dest = colliderList.Aggregate((x, y) => Vector3.Distance(y.transform.position, transform.position) < Vector3.Distance(x.transform.position, transform.position) ? y : x);
            target = dest.gameObject;
            return true;
        }
        return false;
    }

}
