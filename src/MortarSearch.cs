/*
 * Search state for a mortar tower. It accepts a military collider that is not tagged "Fly" and
 * lies farther than the core's minimum distance from the pivot.
 */
using UnityEngine;

public class MortarSearch : TowerSearch
{

    Collider[] tmpColliders;

    protected override bool SearchTarget()
    {
        tmpColliders = Physics.OverlapSphere(attach_pivotTransform.position, attach_SearchRadius, attach_layerMask);
        if (tmpColliders.Length != 0)
        {
            // Clearing the target first keeps a target from an earlier search from being reported.
            attach_target = null;
            // The minimum distance is an int and is compared with a strict greater-than, so a
            // target exactly at that distance is rejected.
            int minRadius = ((owner as ViewDefense).attack.MyModel as ModelCoreDefense).min_distince;
            tmpColliders.ApplyAllItem(col =>
            {
                if (col.gameObject.tag != "Fly" && Vector3.Distance(col.transform.position, attach_pivotTransform.position) > minRadius)
                {
                    attach_target = col.gameObject;
                    // This return leaves only the lambda for the current collider, not the search
                    // as a whole.
                    return;
                }
            });
            return attach_target != null;
        }
        return false;
    }

}
