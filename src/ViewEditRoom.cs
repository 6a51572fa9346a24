using System.Collections.Generic;
using UnityEngine;
using Core.MVC;

/// <summary>
/// View edit room.
/// </summary>
public class ViewEditRoom : View
{
    /// <summary>
    /// Grid x 0 maps to world x 27; for example, grid (3, 5) maps to (30, 5, 0).
    /// </summary>
    public const int RoomUnit_X = 27; //X方向偏移

    public const int RoomTypeNo = 0;
    public const int RoomTypeA = 1;


    public Material CurMaterial = null;
    private List<Material> mMaterials = new List<Material>();

	public ViewEditRoom () : base()
	{   
    }
	
	public override void Init(Model m)
    {
        // Each renderer of the preview gets its own copy of this material, so the red tint does not
        // spread to other renderers that use the shared asset.
        CurMaterial = new Material(Shader.Find("Diffuse"));
        CurMaterial.color = Color.white;
        base.Init(m);
        transform.position = ((ModelEditRoom)m).PointToPos();

        // 綁定監聽方法.
        BindModel(EditBuildingEvents.UpdateGridPos, UpdateGridPos);
        BindModel(EditBuildingEvents.SelectBuiding, SelectBuilding);
        BindModel(EditBuildingEvents.DestroyBuilding, DestroyBuilding);
    }


    /// <summary>
    /// Destroies the building.
    /// </summary>
    /// <param name="objs">Objs.</param>
    private void DestroyBuilding(params object[] objs)
    {
        GameObject.Destroy(gameObject);
    }

    protected override void OnDestroy()
    {
        foreach (Material material in mMaterials)
        {
            Destroy(material);
        }
        Destroy(CurMaterial);
        CurMaterial = null;
        base.OnDestroy();
    }


    /// <summary>
    /// Selects the building.
    /// </summary>
    /// <param name="objs">Objs.</param>
    private void SelectBuilding(params object[] objs)
    {
    }


    /// <summary>
    /// Updates the grid position.
    /// </summary>
    /// <param name="objs">Objs.</param>
    private void UpdateGridPos(params object[] objs)
    {
        transform.position = ((ModelEditRoom)_myModel).PointToPos();
        // objs[0] must be a bool telling whether the room can be placed; false tints the preview
        // red.
        bool canPlace = (bool)objs[0];
        MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // Renderers with no material are skipped and keep their look.
            if (renderers[i].sharedMaterial == null)
            {
                continue;
            }
            // The texture is read before the material is swapped and then put back, so only the
            // color changes.
            Texture tex = renderers[i].sharedMaterial.mainTexture;
            if (!mMaterials.Contains(renderers[i].sharedMaterial))
            {
                renderers[i].sharedMaterial = new Material(CurMaterial);
                mMaterials.Add(renderers[i].sharedMaterial);
            }
            if (!canPlace)
            {
                renderers[i].sharedMaterial.color = Color.red;
            }
            else
            {
                renderers[i].sharedMaterial.color = Color.white;
            }

            renderers[i].sharedMaterial.mainTexture = tex;
        }
    }
    
	/// <summary>
	/// 世界座標轉換成Grid座標
	/// </summary>
	/// <returns>The position to grid position.</returns>
	/// <param name="worldPos">World Position</param>
	public static Vector2i WorldPosToGridPos(Vector3 worldPos)
	{
		// The cast truncates toward zero, so world x below 27 and world x between 27 and 28 both
		// give grid x 0.
		return new Vector2i((int)((worldPos.x - RoomUnit_X) / 1f), (int)(worldPos.y / 1f));
	}

	public static Vector2i DeltaPosToGridDeltaPos(Vector3 pos)
	{
		return new Vector2i ((int)(pos.x / 1f), (int)(pos.y / 1f));
	}

	/// <summary>
	/// Ts the pos.
	/// </summary>
	/// <returns>The pos.</returns>
	/// <param name="_GridX">Grid x.</param>
	/// <param name="_GridY">Grid y.</param>
	public static Vector3 PointToPos(int _GridX, int _GridY)
    {
        return new Vector3(_GridX * 1 + RoomUnit_X, _GridY * 1);
    }
}
