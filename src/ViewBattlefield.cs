/*
 * Builds the battlefield's view tree and answers queries about it. Init creates a "Castle" child
 * with a ViewCastle and a "Military" child with a ViewMilitary, and initializes each from the
 * matching sub-model of the ModelBattlefield. The other methods look those components up again and
 * walk their ViewUnit or ViewRoom descendants to broadcast game over or flee, count units by name,
 * or find a room's position. Init must run before them, because they dereference obj_castle and
 * obj_military.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;

public class ViewBattlefield : View
{
    GameObject obj_castle;
    GameObject obj_military;
    /// <summary>
    /// The model must be a ModelBattlefield. Otherwise the as-casts in the two helpers give null,
    /// and reading modelCastle or modelMilitary throws.
    /// </summary>
    public override void Init(Model source)
    {
        base.Init(source);
        InitCastle();
        InitMilitary();
    }

    // 刷新城堡上的所有怪物状态
    private void InitCastle()
    {
        obj_castle = new GameObject("Castle");
        ViewCastle vCastle = obj_castle.AddComponent<ViewCastle>();
        // Parenting under this view makes the castle subtree move with the battlefield object and
        // be destroyed with it.
        vCastle.transform.parent = transform;
        vCastle.Init((_myModel as ModelBattlefield).modelCastle);
    }
    // 刷新战场上的所有怪物状态
    private void InitMilitary()
    {
        obj_military = new GameObject("Military");
        ViewMilitary vMilitary = obj_military.AddComponent<ViewMilitary>();
        vMilitary.transform.parent = transform;
        vMilitary.Init((_myModel as ModelBattlefield).modelMilitary);
    }
    // 游戏结束
    public void GameOver()
    {
        // Military units are notified first. If the ViewMilitary is missing, the early return also
        // skips the castle units.
        ViewMilitary vMilitary = obj_military.GetComponent<ViewMilitary>();
        if (null == vMilitary)
        {
            return;
        }
        // The parameterless GetComponentsInChildren skips inactive objects, so only active units
        // receive GameOver.
        ViewUnit[] viewUnits = vMilitary.GetComponentsInChildren<ViewUnit>();
        foreach (ViewUnit viewUnit in viewUnits)
        {
            viewUnit.GameOver();
        }

        // The castle garrison is reached only after every military unit has been handled.
        ViewCastle vCastle = obj_castle.GetComponent<ViewCastle>();
        if (null == vCastle)
        {
            return;
        }
        viewUnits = vCastle.GetComponentsInChildren<ViewUnit>();
        foreach (ViewUnit viewUnit in viewUnits)
        {
            viewUnit.GameOver();
        }
    }

    //逃跑
    public void Flee(Vector3 target)
    {
        ViewMilitary vMilitary = obj_military.GetComponent<ViewMilitary>();
        if (null == vMilitary)
        {
            return;
        }
        // Only units under the military subtree flee; castle units are not included.
        ViewUnit[] viewUnits = vMilitary.GetComponentsInChildren<ViewUnit>();
        foreach (ViewUnit viewUnit in viewUnits)
        {
            viewUnit.Flee(target);
        }
    }

    /// <summary>
    /// Counts the active military units whose ModelUnit Name equals roleid. Units without a model
    /// are skipped, and a missing ViewMilitary gives 0.
    /// </summary>
    public int GetMilitaryLifeCount(string roleid)
    {
        int count = 0;
        ViewMilitary view = obj_military.GetComponent<ViewMilitary>();
        if (null == view)
        {
            return count;
        }
        ViewUnit[] units = view.GetComponentsInChildren<ViewUnit>();

        for (int i = 0; i < units.Length; i++)
        {
            if ((ModelUnit)(units[i].MyModel) == null)
            {
                continue;
            }
            // Counts units whose Name equals roleid.
            if (((ModelUnit)(units[i].MyModel)).Name.Equals(roleid))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the position of the first active room whose RoomID equals roomType. Vector3.zero
    /// stands for no match or no castle, which a caller cannot tell apart from a room at the
    /// origin.
    /// </summary>
    public Vector3 GetCastlePos(string roomType)
    {
        ViewCastle view = obj_castle.GetComponent<ViewCastle>();
        if (null == view)
        {
            return Vector3.zero;
        }
        ViewRoom[] units = view.GetComponentsInChildren<ViewRoom>();

        for (int i = 0; i < units.Length; i++)
        {
            if ((units[i].MyModel as ModelRoom) == null)
            {
                continue;
            }
            if (((ModelRoom)(units[i].MyModel)).RoomID.Equals(roomType))
            {
                return units[i].gameObject.transform.position;
            }
        }
        return Vector3.zero;
    }

    /// <summary> 显示格子范围内的无空格子
    /// 
    /// </summary>
    /// <param name="maxTime">Max time.</param>
    public void ShowNonemptyGridAround(float maxTime)
    {
        // Forwards to the castle view, which guards against repeated calls within maxTime.
        ViewCastle view = obj_castle.GetComponent<ViewCastle>();
        if (null == view)
        {
            return;
        }

        view.ShowNonemptyGridAround(maxTime);
    }
}
