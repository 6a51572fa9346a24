/*
 * Guides the player from a battle to the activity screen. FirstStep clones the battle's return
 * button onto this window, attaches the first hint to it and routes its click to
 * ManagerBattlefield.ReturnUILevel. SecondStep drops that clone and puts a clone of the activity
 * button under this window's bottomRight node; that clone's click hides this window and opens the
 * Activity window. Neither step is called in this class. HideWindow removes the activity button
 * clone.
 */
using UnityEngine;
using System;

public class UIGuidance14 : UIBaseWindow 
{
    Transform fatherTrs;
    Transform actorBtn;
    GameObject firstBtn;
    GameObject secondBtn;
    private Transform mTransMain;

    public override void InitWindowOnAwake()
    {

        base.InitWindowOnAwake();
        InitWindowData();
        windowID = WindowID.WindowID_Guidance14;

        firstBtn = GameUtility.FindDeepChild(gameObject, "first").gameObject;
        secondBtn = GameUtility.FindDeepChild(gameObject, "bottomRight/second").gameObject;
        mTransMain = GameUtility.FindDeepChild(gameObject, "bottomRight");
    }
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowType = UIWindowType.PopUp;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }
    public override void HideWindow(Action callback = null)
    {
        base.HideWindow(callback);

        if(actorBtn)
            GameObject.DestroyObject(actorBtn.gameObject);
    }
    public void FirstStep()
    {
        firstBtn.SetActive(true);
        secondBtn.SetActive(false);

            Transform father = GameObject.Find("Battle/BtnReturn").transform;
            fatherTrs = GameObject.Instantiate(father) as Transform;
            fatherTrs.parent = father.parent;
            fatherTrs.localPosition = father.localPosition;
            fatherTrs.localRotation = father.localRotation;
            fatherTrs.localScale = father.localScale;
            fatherTrs.parent = transform;

            // The first hint becomes a child of the return button clone, placed at its origin. It
            // follows the button and is destroyed with it in SecondStep.
            firstBtn.transform.parent = fatherTrs;
            firstBtn.transform.localPosition = Vector3.zero;

            UIEventListener.Get(fatherTrs.gameObject).onClick = (GameObject go) =>
            {
                ManagerBattlefield.Instance.ReturnUILevel();
            };
    }
    public void SecondStep()
    {
        if(fatherTrs)
            GameObject.DestroyObject(fatherTrs.gameObject);

        firstBtn.SetActive(false);
        secondBtn.SetActive(true);

        Transform father = GameObject.Find("BottomRight/BtnActivity").transform;
        actorBtn = GameObject.Instantiate(father) as Transform;
        // Parented straight to bottomRight and given the original's local values, so it takes the
        // same place relative to that node, not the same world position.
        actorBtn.parent = mTransMain;
        actorBtn.localPosition = father.localPosition;
        actorBtn.localRotation = father.localRotation;
        actorBtn.localScale = father.localScale;

        UIEventListener.Get(actorBtn.gameObject).onClick = (GameObject go) =>
        {
            // Hiding this window makes HideWindow destroy the activity button clone.
            UIManager.GetInstance().HideWindow(windowID);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Activity, null);
        };
    }

}
