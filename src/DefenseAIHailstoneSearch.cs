/*
 * Picks the first collider in the overlap result that has a ViewUnit, is not already slowed, and
 * is not a BoxCollider. It does not sort by distance.
 */
using System;
using UnityEngine;

public class DefenseAIHailstoneSearch : DefenseAISearch
{
    Collider[] colliders;

    protected override bool SearchTarget()
    {
        colliders = Physics.OverlapSphere(searchPivot.position, searchRadius, layerMask);
        if (colliders.Length > 0)
        {
            for (var i = 0; i < colliders.Length; ++i)
            {
                ViewUnit unit = colliders[i].gameObject.transform.GetComponent<ViewUnit>();
                // A unit for which isSubAttackSpeed is true is skipped.
                if (unit == null || unit.isSubAttackSpeed())
                {
                    continue;
                }
                // This compares the exact runtime type name, so any collider whose type is
                // BoxCollider is ignored.
                if (colliders[i].GetType().Name.Equals("BoxCollider"))
                {
                    continue;
                }
                target = colliders[i].gameObject;
                return true;
            }
        }
        return false;
    }

}
