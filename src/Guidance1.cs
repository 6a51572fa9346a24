/*
 * Runs a four-step tutorial by cloning live controls from the game screen into this window and
 * wiring each clone to the same game calls as the original. ShowWindow always restarts at
 * FirstStep. Clicks then move the steps forward in order: the greeting button leads to SecondStep,
 * the first troop clone leads to BtnClick and ThirdStep, and the third panel's button leads to
 * FourStep. The clones are kept in fields and removed in FourStep and HideWindow. The UIGame
 * window must exist before the troop and start clones are clicked.
 */
using UnityEngine;
using System;

/// <summary>
/// First placement tutorial: a greeting panel, then a copy of the troop list, then the unit
/// description, then a copy of the start button; hiding it from that step opens Guidance2.
/// </summary>
public class Guidance1 : UIBaseWindow 
{
    GameObject buttonFirst;
    GameObject panelSecond;
    GameObject panelThird;
    GameObject panelFour;

    Transform militaryListCopy;
    Transform startGameCopy;
    Transform bottomLeftSelectUITra;
    Transform describeItem;
    GameObject btnGo;
    GameObject skeGo;

	public override void InitWindowOnAwake ()
    {
        windowID = WindowID.WindowID_Guidance1;
        base.InitWindowOnAwake();
        InitWindowData();

        // This node is this window's own SelectUI, not the game screen's. ThirdStep uses it as the
        // final parent of the description clone.
        bottomLeftSelectUITra = GameUtility.FindDeepChild(gameObject, "BottomLeft/SelectUI");

        //first
        buttonFirst = GameUtility.FindDeepChild(gameObject, "Right/First/Button").gameObject;
        //second
        panelSecond = GameUtility.FindDeepChild(gameObject, "BottomLeft/Second").gameObject;
        //third
        panelThird = GameUtility.FindDeepChild(gameObject, "BottomLeft/Third").gameObject;
        //four
        panelFour = GameUtility.FindDeepChild(gameObject, "BottomRight/Four").gameObject;
        //three 按钮
        btnGo = GameUtility.FindDeepChild(gameObject, "BottomLeft/Third/Button").gameObject;

        skeGo = GameUtility.FindDeepChild(gameObject, "Right/First/SkeletonAnimation").gameObject;

        // Only these two buttons get listeners here. The troop clone and the start clone get
        // theirs in the steps that create them.
        UIEventListener.Get(buttonFirst).onClick = (GameObject go) => { SecondStep(); };
        UIEventListener.Get(btnGo).onClick = (GameObject go) => { FourStep(); };
    }
    void FirstStep()
    {
        panelSecond.SetActive(false);
        panelThird.SetActive(false);
        panelFour.SetActive(false);

        // The greeting panel is the parent of the button, so activating the parent shows the whole
        // first step.
        buttonFirst.transform.parent.gameObject.SetActive(true);
        // Puts the skeleton animation on the layer whose name is Layers.Military as a string.
        skeGo.layer = LayerMask.NameToLayer(Layers.Military.ToString());
  
    }   
    void SecondStep()
    {
        panelSecond.SetActive(true);
        buttonFirst.transform.parent.gameObject.SetActive(false);

        Transform militaryListGo = GameObject.Find("BottomLeft/SelectUI/MilitoryList").transform;
        militaryListCopy = GameObject.Instantiate(militaryListGo) as Transform;
        // In Unity, setting parent keeps the world position. The clone is first put under the
        // original's parent and given its local values, which places it exactly over the original.
        // The second reparenting to this window keeps that world spot.
        militaryListCopy.parent = militaryListGo.parent;
        militaryListCopy.localPosition = militaryListGo.localPosition;
        militaryListCopy.localRotation = militaryListGo.localRotation;
        militaryListCopy.localScale = militaryListGo.localScale;
        militaryListCopy.parent = transform;

        for (int i = 0; i < militaryListCopy.childCount; i++)
        {
            // Breaking at index 1 limits the tutorial to the first troop. Only child 0 gets a
            // click listener, and an empty list gets none.
            if (i > 0)
            {
                break;
            }
            var child = militaryListCopy.GetChild(i);
            // The id is read from the original child at the same index and is passed back to
            // BtnClick on each click.
            var attackSe = militaryListGo.GetChild(i).gameObject.GetComponent<AttackSelect>();

            UIBtnListener temBtn = UIBtnListener.Get(child.gameObject);
            temBtn.SetClickListener(BtnClick, attackSe.GetId());

           
        }
    }
    /// <summary>
    /// Handles a click on the first troop clone. It marks the clone selected and forwards the clone
    /// and id to the game's own select UI, so the real selection happens there. It then moves on to
    /// the third step.
    /// </summary>
    void BtnClick(GameObject go, int id)
    {
        var attackSelect = go.GetComponent<AttackSelect>();
        attackSelect.Selected(true);

        UIGame uiGame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        uiGame.selectUI.BtnClick(go, id);
        ThirdStep();
    }
    void ThirdStep()
    {
        panelSecond.SetActive(false);
        panelThird.SetActive(true);

        Transform describeGo = GameObject.Find("BottomLeft/SelectUI/describe").transform;
        describeItem = GameObject.Instantiate(describeGo) as Transform;
        describeItem.parent = describeGo.parent;
        describeItem.localPosition = describeGo.localPosition;
        describeItem.localRotation = describeGo.localRotation;
        describeItem.localScale = describeGo.localScale;
        // The description clone ends up under this window's SelectUI node and keeps the world
        // position of the game's description panel.
        describeItem.parent = bottomLeftSelectUITra;

    }
    void FourStep()
    {
        panelThird.SetActive(false);
        panelFour.SetActive(true);

        // Removes the description clone from ThirdStep. FourStep can only be reached through the
        // third panel's button, which ThirdStep shows.
        GameObject.DestroyObject(describeItem.gameObject);

        //开始战斗 BtnStart
        GameObject father = GameObject.Find("BottomRight/StartGame");

        startGameCopy = GameObject.Instantiate(father.transform) as Transform;
        startGameCopy.parent = father.transform.parent;
        startGameCopy.localPosition = father.transform.localPosition;
        startGameCopy.localRotation = father.transform.localRotation;
        startGameCopy.localScale = father.transform.localScale;
        // Placed with the same two-step reparenting as the troop list clone, so it covers the real
        // start button.
        startGameCopy.parent = transform;

        UIEventListener.Get(startGameCopy.gameObject).onClick = (GameObject go) =>
        {
            UIGame uiGame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
            uiGame.StartGame();

            // Hiding here runs HideWindow below with startGameCopy set, which opens Guidance2.
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance1, null);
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
        // Each show restarts from the greeting and hides every later panel.
        FirstStep();
    }
    public override void HideWindow(Action callback = null)
    {
        base.HideWindow(callback);
        // militaryListCopy and startGameCopy are only set once SecondStep and FourStep have run; hidden
        // before FourStep (the battle is left), the window opens no Guidance2.
        if (militaryListCopy)
            GameObject.DestroyObject(militaryListCopy.gameObject);
        if (!startGameCopy)
            return;
        GameObject.DestroyObject(startGameCopy.gameObject);

        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance2);
    }
}
