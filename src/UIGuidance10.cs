/*
 * Runs an upgrade tutorial. ShowWindow shows only the first panel, and its button calls
 * SecondStep. SecondStep lays a clone of the game's upgrade button over the original and wires it
 * to UIMilitaryUpgrade.UpgradeMilitary. ThirdStep is public and is not called in this class; it
 * swaps to the third panel and destroys the clone. The third panel's button then hides the window.
 */
using UnityEngine;
using System;

public class UIGuidance10 : UIBaseWindow 
{

    GameObject firstBtn;
    GameObject secondGo;
    GameObject thirdBtn;
    GameObject fourGo;
    GameObject fiveGo;
    GameObject headGo;

    /// <summary>
    /// Set by SecondStep and destroyed by ThirdStep or HideWindow.
    /// </summary>
    Transform upgradeBtnCopy;
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();

        windowID = WindowID.WindowID_Guidance10;
        InitWindowData();

        //first
        headGo = GameUtility.FindDeepChild(gameObject, "right/first/head").gameObject;
        firstBtn = GameUtility.FindDeepChild(gameObject, "right/first/Button").gameObject;
        //second
        secondGo = GameUtility.FindDeepChild(gameObject, "right/second").gameObject;
        //third
        thirdBtn = GameUtility.FindDeepChild(gameObject, "left/third/Button").gameObject;
        //four
        fourGo = GameUtility.FindDeepChild(gameObject, "topLeft/four").gameObject;
        //five
        fiveGo = GameUtility.FindDeepChild(gameObject, "topLeft/five").gameObject;

        UIEventListener.Get(firstBtn).onClick = (GameObject go) => { SecondStep(); };
        UIEventListener.Get(thirdBtn).onClick = (GameObject go) => { FourStep(); };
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
        // headGo's parent is the first panel and thirdBtn's parent is the third panel, so this
        // shows only the first step.
        headGo.transform.parent.gameObject.SetActive(true);
        secondGo.SetActive(false);
        thirdBtn.transform.parent.gameObject.SetActive(false);
        fourGo.SetActive(false);
        fiveGo.SetActive(false);
    }
    public override void HideWindow(Action callback = null)
    {
        // upgradeBtnCopy only exists once SecondStep has run, so it is checked first.
        if (upgradeBtnCopy)
            GameObject.DestroyObject(upgradeBtnCopy.gameObject);
        base.HideWindow(callback);
    }
    void SecondStep()
    {
        Transform father = GameObject.Find("Center/upgradeBtn").transform;

        upgradeBtnCopy = GameObject.Instantiate(father) as Transform;
        // Reparented twice: first under the original's parent so its local values match, then to
        // this window, which keeps the world position over the real button.
        upgradeBtnCopy.parent = father.parent;
        upgradeBtnCopy.localPosition = father.localPosition;
        upgradeBtnCopy.localRotation = father.localRotation;
        upgradeBtnCopy.localScale = father.localScale;
        upgradeBtnCopy.parent = transform;

        
        headGo.transform.parent.gameObject.SetActive(false);
        secondGo.SetActive(true);

        UIEventListener.Get(upgradeBtnCopy.gameObject).onClick = (GameObject go) =>
        {
            // The cast expects the window registered under WindowID_MilitaryUpgrade to be a
            // UIMilitaryUpgrade.
            UIMilitaryUpgrade uiMiltitaryUpgrade = (UIMilitaryUpgrade)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MilitaryUpgrade);
            uiMiltitaryUpgrade.UpgradeMilitary();
        };
    }
    public void ThirdStep()
    {
        secondGo.SetActive(false);
        thirdBtn.transform.parent.gameObject.SetActive(true);
        // Reads upgradeBtnCopy without a check, so SecondStep must have run before ThirdStep.
        GameObject.DestroyObject(upgradeBtnCopy.gameObject);
    }
    void FourStep()
    {
        // Hides by id through UIManager rather than by calling the base method directly.
        UIManager.GetInstance().HideWindow(windowID, null);
    }
    void FiveStep()
    {
    }

}
