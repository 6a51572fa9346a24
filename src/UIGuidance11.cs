/*
 * Points the player at one newly gained unit inside a clone of the troop list. ShowWindow clones
 * the list under this window's SelectUI node and copies each item's id, but attaches no click
 * listener. NewMilitary must be called afterwards with the unit id; it moves the first hint onto
 * that item and wires it to BtnClick. A click selects the unit in the game's select UI, shows a
 * description clone and swaps to the second panel, whose button hides the window. HideWindow then
 * destroys both clones.
 */
using UnityEngine;
using System;

public class UIGuidance11 : UIBaseWindow 
{
    Transform bottomLeftSelectUITra;
    /// <summary>
    /// The troop list clone is created on every ShowWindow and destroyed on every HideWindow.
    /// </summary>
    Transform militaryListGo;
    Transform describeGo;
    Transform firstTra;

    GameObject btnGo;
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Guidance11;

        base.InitWindowOnAwake();
        InitWindowData();

        bottomLeftSelectUITra = GameUtility.FindDeepChild(gameObject, "BottomLeft/SelectUI");
        firstTra = GameUtility.FindDeepChild(gameObject, "BottomLeft/First");
        btnGo = GameUtility.FindDeepChild(gameObject, "BottomLeft/Second/Button").gameObject;

		UIEventListener.Get(btnGo).onClick = (GameObject go) => {
			
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance11);
			
		};
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowType = UIWindowType.Fixed;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }
    public override void ShowWindow(object obj = null)
    {
        base.ShowWindow(obj);
        Transform militaryList = GameObject.Find("BottomLeft/SelectUI/MilitoryList").transform;
        militaryListGo = GameObject.Instantiate(militaryList) as Transform;
        // This clone is parented straight to this window's SelectUI node. The original's local
        // values therefore give the same layout relative to that node, rather than the same world
        // position.
        militaryListGo.parent = bottomLeftSelectUITra;
        militaryListGo.localPosition = militaryList.localPosition;
        militaryListGo.localRotation = militaryList.localRotation;
        militaryListGo.localScale = militaryList.localScale;

        //给GO赋值ID
        for (int i = 0; i < militaryListGo.childCount; i++)
        {
            var child = militaryListGo.GetChild(i);
            int id = militaryList.GetChild(i).gameObject.GetComponent<AttackSelect>().GetId();
            child.gameObject.GetComponent<AttackSelect>().SetId(id);
  
        }

        // Only the first hint shows until a unit is clicked.
        firstTra.gameObject.SetActive(true);
        btnGo.transform.parent.gameObject.SetActive(false);

    }
    /// <summary>
    /// Gets the cloned item and its id. It selects the clone, forwards both to the game's select UI
    /// through BtnClick and SelectItem, and then builds a fresh description clone.
    /// </summary>
    void BtnClick(GameObject go, int id)
    {
        var attackSelect = go.GetComponent<AttackSelect>();
        attackSelect.Selected(true);

        UIGame uiGame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        uiGame.selectUI.BtnClick(go, id);
        uiGame.selectUI.SelectItem(id);

        Transform describeGo = GameObject.Find("BottomLeft/SelectUI/describe").transform;
        // A later click replaces the copy an earlier click made.
        if (this.describeGo)
            GameObject.DestroyObject(this.describeGo.gameObject);
        this.describeGo = GameObject.Instantiate(describeGo) as Transform;
        this.describeGo.parent = bottomLeftSelectUITra;
        this.describeGo.localPosition = describeGo.localPosition;
        this.describeGo.localRotation = describeGo.localRotation;
        this.describeGo.localScale = describeGo.localScale;

        firstTra.gameObject.SetActive(false);
        btnGo.transform.parent.gameObject.SetActive(true);

    }
    /// <summary>
    /// Walks the grid in its row-major order to find the cell for id and moves the hint there. With
    /// maxPerLine 3, the fifth child (index 4) is at column 1, row 1, which gives (cellWidth,
    /// -cellHeight).
    /// </summary>
    public void NewMilitary(int id)
    {
        // Cell size and row length come from the clone's UIGrid. Positions are computed from these
        // values, not read from the children.
        UIGrid uiGrid = militaryListGo.gameObject.GetComponent<UIGrid>();

        int column = 0;
        int row = 0;

        // Only the first matching item is used. If no item has the id, the hint stays where it was
        // and no listener is attached.
        for (int i = 0; i < militaryListGo.childCount; i++)
        {
            Transform child = militaryListGo.GetChild(i);
            // The y value is negative because the grid fills downward.
            Vector3 pos = new Vector3(uiGrid.cellWidth * column, -uiGrid.cellHeight * row);

            var attackSelect = child.gameObject.GetComponent<AttackSelect>();
                if (attackSelect.GetId() == id)
                {
                    firstTra.localPosition = pos;

                    // Only the matched item becomes clickable; the other items in the clone have
                    // no listener.
                    UIBtnListener temBtn = UIBtnListener.Get(child.gameObject);
                    temBtn.SetClickListener(BtnClick, attackSelect.GetId());

                    break;
                }
            column++;
            // A maxPerLine of 0 or less means a single unbroken row.
            if (column >= uiGrid.maxPerLine && uiGrid.maxPerLine > 0)
            {
                column = 0;
                row++;
            }
        }
    }
    public override void HideWindow(Action callback = null)
    {
        base.HideWindow(callback);

        // Destroyed without a check, so ShowWindow must have run before HideWindow.
        GameObject.DestroyObject(militaryListGo.gameObject);
        // describeGo exists only once the new unit has been clicked.
        if (describeGo)
            GameObject.DestroyObject(describeGo.gameObject);

    }

}
