/*
 * Teaches use of the attack bar. ShowWindow clones the bar's first item onto this window, sets it
 * up from the original's id, count and icon, and hooks its tooltip and release callbacks. Showing
 * the tooltip hides the first panel, and releasing shows the second. Each click on the second
 * panel's button creates a unit of the battlefield's current AttackID at a fixed point. The fourth
 * click hides the window, and HideWindow destroys the item clone.
 */
using UnityEngine;
using System;

public class UIGuidance2 : UIBaseWindow 
{
    GameObject secondGoBtn;
    GameObject firstGo;
    Transform btnTrans;
    /// <summary>
    /// Counts button clicks since the last ShowWindow, which resets it to 0.
    /// </summary>
    int index;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Guidance2;
        InitWindowData();
        //second
        secondGoBtn = GameUtility.FindDeepChild(gameObject, "Center/second/Button").gameObject;

        // The second panel starts hidden, and ShowWindow hides it again on each show.
        secondGoBtn.transform.parent.gameObject.SetActive(false);

        UIEventListener.Get(secondGoBtn).onClick = (GameObject go) =>
        {
            int id = ModelBattlefield.Instance.AttackID;
            //通知ModelBatterField创建新队友
            ModelBattlefield.Instance.modelMilitary.CreateMilitary(id, new Vector3(40f, 12f, 0f));

            //引导索引
            if (++index > 3)
            {

                UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance2);
                //引导完成
            }

        };
        //first
        firstGo = GameUtility.FindDeepChild(gameObject, "BottomLeft/first").gameObject;
    }
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowType = UIWindowType.Fixed;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.Normal;
    }
    public override void ShowWindow(object obj = null)
    {
        base.ShowWindow(obj);
       secondGoBtn.transform.parent.gameObject.SetActive(false);
       firstGo.SetActive(true);
       GameUtility.FindDeepChild(gameObject, "BottomLeft/first/head").gameObject.SetActive(true);
        Transform goFather = GameObject.Find("BottomLeft/AttackItem/Table/Item1").transform;

        btnTrans = GameObject.Instantiate(goFather) as Transform;
        btnTrans.parent = goFather.parent;
        btnTrans.localPosition = goFather.localPosition;
        btnTrans.localRotation = goFather.localRotation;
        btnTrans.localScale = goFather.localScale;
        btnTrans.parent = transform;
        btnTrans.gameObject.GetComponent<AttackItem>().Init(
           goFather.gameObject.GetComponent<AttackItem>().GetId(),
           goFather.gameObject.GetComponent<AttackItem>().GetCount(),
           goFather.gameObject.GetComponent<AttackItem>().GetIcon(), true);
        // These two callbacks chain the steps: the tooltip hides the first panel, and the release
        // reveals the second panel's button.
        btnTrans.gameObject.GetComponent<AttackItem>().AddTooltipAc(ShowTooltip);
        btnTrans.gameObject.GetComponent<AttackItem>().AddReleaseAc(ReleaseTooltip);

        index = 0;
    }
    public override void HideWindow(Action callback = null)
    {
        base.HideWindow(callback);

        // Destroyed without a check, so ShowWindow must have run before HideWindow.
        GameObject.DestroyObject(btnTrans.gameObject);
    }
    void ShowTooltip()
    {
        firstGo.SetActive(false);
    }
    /// <summary>
    /// The released id is not used, so any release shows the second panel.
    /// </summary>
    void ReleaseTooltip(int id)
    {
        secondGoBtn.transform.parent.gameObject.SetActive(true);
    }

}
