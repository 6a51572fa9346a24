/*
 * Draws a red cross gizmo in the scene view over each occupied cell of the battlefield grid, using
 * the world positions ModelGrid reports as non-empty.
 */
using UnityEngine;

public class GridDebugView : MonoBehaviour
{
    private int debugZ = -1;

    private void OnDrawGizmos()
    {
        if (ModelBattlefield.Instance.modelGrid != null)
        {
            ModelBattlefield.Instance.modelGrid.GetNonemptyGridPosAll().ApplyAllItem(
                delegate (Vector3 pos)
                {
                    CreateGridFlag(pos);
                });
        }
    }

    private void CreateGridFlag(Vector3 pos)
    {
        Gizmos.color = Color.red;
        // Each cross spans the unit square from pos, shifted along z by debugZ.
        Gizmos.DrawLine(pos, pos + new Vector3(1, 1, debugZ));
        Gizmos.DrawLine(pos + new Vector3(0, 1, debugZ), pos + new Vector3(1, 0, debugZ));
    }
}
