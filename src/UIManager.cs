/*
 * Keeps one instance per WindowID, created from a prefab under Resources on its first ShowWindow
 * and parented to the layer object of its window type, and records the open ones in shownWindows,
 * oldest first. ShowWindow and HideWindow keep that list in step, while ReturnWindow, the
 * visibility checks and the scene-change helpers read it. The static instance and the layer
 * children are set up in Awake, so nothing here works before it runs. Error text uses its own
 * label, which Update hides again after a deadline.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each window once from its prefab, shows and hides them by WindowID, and answers the back
/// key. It lives on the UI root, which outlasts scene loads.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake with no check for an existing one, so a second manager replaces it.
    /// </summary>
    private static UIManager s_instance;

    /// <summary>
    /// Overwritten in Awake with this object's transform, and uis and game_window_layer1 get new
    /// child objects there, whatever the inspector held.
    /// </summary>
    public Transform uiRoot;
    public Transform uis;
    public Transform game_window_layer1;
    public SkeletonDataAsset[] TroopsSoundData;

    /// <summary>
    /// Windows stay in this map once created, since hiding never removes them, so a later
    /// ShowWindow reuses the same object.
    /// </summary>
    private Dictionary<WindowID, UIBaseWindow> allWindows = new Dictionary<WindowID, UIBaseWindow>();
    /// <summary>
    /// Open windows in the order of their last ShowWindow, newest at the end.
    /// </summary>
    private List<WindowID> shownWindows = new List<WindowID>();
    private Dictionary<UIWindowType, Transform> roots = new Dictionary<UIWindowType, Transform>();
    private UILabel errorLabel;
    /// <summary>
    /// Deadline in seconds since startup, after which Update hides the error label.
    /// </summary>
    private float errorTime;

    public static UIManager GetInstance()
    {
        return s_instance;
    }

    void Awake()
    {
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        uiRoot = transform;
        // One child per UIWindowType value, named after it (Normal gives "NormalRoot"), so
        // GetTargetRoot and ShowWindow find a root for every type.
        foreach (UIWindowType type in Enum.GetValues(typeof(UIWindowType)))
        {
            roots[type] = AddLayer(type + "Root");
        }
        uis = AddLayer("uis");
        game_window_layer1 = AddLayer("game_window_layer1");
        errorLabel = AddLayer("ErrorMessage").gameObject.AddComponent<UILabel>();
        errorLabel.gameObject.SetActive(false);
    }

    private Transform AddLayer(string name)
    {
        GameObject layer = new GameObject(name);
        layer.transform.parent = transform;
        layer.layer = gameObject.layer;
        return layer.transform;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ReturnWindow();
        }
        // Uses realtime, so the two seconds run out even while Time.timeScale is 0.
        if (errorLabel.gameObject.activeSelf && Time.realtimeSinceStartup > errorTime)
        {
            errorLabel.gameObject.SetActive(false);
        }
    }

    public float ScreenWidth
    {
        get { return Screen.width; }
    }

    public float ScreenHeight
    {
        get { return Screen.height; }
    }

    public Transform GetTargetRoot(UIWindowType type)
    {
        // Throws for a type with no entry, which can only happen before Awake has filled the map.
        return roots[type];
    }

    public UIBaseWindow GetGameWindow(WindowID id)
    {
        UIBaseWindow window;
        // Gives null for a window that was never shown, rather than throwing.
        allWindows.TryGetValue(id, out window);
        return window;
    }

    public T GetGameWindowScript<T>(WindowID id) where T : UIBaseWindow
    {
        // Also null when the window exists but is not a T.
        return GetGameWindow(id) as T;
    }

    public UIBaseWindow ShowWindow(WindowID id, object data = null)
    {
        UIBaseWindow window = GetGameWindow(id);
        if (window == null)
        {
            // An id missing from WindowNameDictionary throws here.
            GameObject prefab = Resources.Load<GameObject>(UIResourceDefine.PrefabPath + UIResourceDefine.WindowNameDictionary[id]);
            GameObject go = NGUITools.AddChild(roots[UIWindowType.Normal].gameObject, prefab);
            window = go.GetComponent<UIBaseWindow>();
            // The instance is made under the Normal root first and then moved to the root named by
            // its own windowData, which can only be read from the component after instantiation.
            go.transform.parent = roots[window.windowData.WindowType];
            allWindows[id] = window;
        }
        if (window.windowData.WindowShowMode == UIWindowShowMode.HideOther)
        {
            // Iterates a copy because HideWindow removes entries from shownWindows. Every other
            // shown window is hidden, except those of type Fixed.
            foreach (WindowID other in shownWindows.ToArray())
            {
                if (other != id && allWindows[other].windowData.WindowType != UIWindowType.Fixed)
                {
                    HideWindow(other);
                }
            }
        }
        // Remove then Add moves an id already in the list to the end, so it counts as newest and
        // is listed only once.
        shownWindows.Remove(id);
        shownWindows.Add(id);
        // A ShowWindowData wrapper is unwrapped to its objUserData, and any other argument, null
        // included, is passed on as it is.
        ShowWindowData showData = data as ShowWindowData;
        window.ShowWindow(showData != null ? showData.objUserData : data);
        return window;
    }

    public void HideWindow(WindowID id, Action onFinish = null)
    {
        UIBaseWindow window = GetGameWindow(id);
        // The id is removed even when the window was never created, and onFinish then runs at
        // once, so a caller waiting on it still gets the callback.
        shownWindows.Remove(id);
        if (window != null)
        {
            window.HideWindow(onFinish);
        }
        else if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// The back key: the newest open window that has return logic handles it.
    /// </summary>
    public void ReturnWindow()
    {
        // Walks from newest to oldest and skips windows that are not active in the hierarchy. The
        // first window whose ExecuteReturnLogic returns true ends the search, so one back press is
        // handled by at most one window. For example, with Level and then MessageBox open, the box
        // is asked first.
        for (int i = shownWindows.Count - 1; i >= 0; i--)
        {
            UIBaseWindow window = allWindows[shownWindows[i]];
            if (window.gameObject.activeInHierarchy && window.ExecuteReturnLogic())
            {
                return;
            }
        }
    }

    public bool isWindowVisiable
    {
        // True when any open, active window is a PopUp, such as the message box.
        get { return IsShown(w => w.windowData.WindowType == UIWindowType.PopUp); }
    }

    public bool IsNeedBlockWindowShow
    {
        get { return IsShown(w => w.windowData.WindowColliderMode == UIWindowColliderMode.WithBg); }
    }

    private bool IsShown(Predicate<UIBaseWindow> match)
    {
        foreach (WindowID id in shownWindows)
        {
            // Only active windows count. The lookup cannot miss, because ShowWindow stores a
            // window in allWindows before adding its id to shownWindows.
            if (allWindows[id].gameObject.activeInHierarchy && match(allWindows[id]))
            {
                return true;
            }
        }
        return false;
    }

    public void ShowMessageBox(string msg, string btnText, UIEventListener.VoidDelegate onBtn, string btn2Text = null, UIEventListener.VoidDelegate onBtn2 = null, string title = null)
    {
        // The message box is a DoNothing window, so the windows beneath it stay shown.
        UIMessageBox box = (UIMessageBox)ShowWindow(WindowID.WindowID_MessageBox);
        box.SetMessage(msg, btnText, onBtn, btn2Text, onBtn2, title);
    }

    public void CloseMessageBox(Action onClosed = null)
    {
        HideWindow(WindowID.WindowID_MessageBox, onClosed);
    }

    /// <summary>
    /// A short message over everything that goes away by itself after two seconds.
    /// </summary>
    public void ShowErrorMessage(string msg)
    {
        errorLabel.text = msg;
        errorLabel.gameObject.SetActive(true);
        // A second message before the deadline replaces the text and restarts the two seconds.
        errorTime = Time.realtimeSinceStartup + 2f;
    }

    public void ShowStaminaExchange(int count, int cost, string icon, UIEventListener.VoidDelegate onOk)
    {
        UIExchangeStamina window = (UIExchangeStamina)ShowWindow(WindowID.WindowID_StaminaExchange);
        window.InitInfo(count, cost, icon);
        window.SetBtnCallBack(onOk);
    }

    public void ShowDiamondExchange(int diamondCost, int[] stuffCounts, string[] stuffIcons, UIEventListener.VoidDelegate onOk)
    {
        UIDiamondExchange window = (UIDiamondExchange)ShowWindow(WindowID.WindowID_DiamondExchange);
        window.InitInfo(diamondCost, stuffCounts, stuffIcons);
        window.SetBtnCallBack(onOk);
    }

    /// <summary>
    /// Boot is over: the main menu opens.
    /// </summary>
    public void LoadFinish()
    {
        HideWindow(WindowID.WindowID_Loading);
        ShowWindow(WindowID.WindowID_MainMenu);
    }

    public void SceneChangeBegin()
    {
        // Iterates a copy, as ShowWindow does, but here Fixed windows are hidden too, so
        // afterwards only Loading is in the list.
        foreach (WindowID id in shownWindows.ToArray())
        {
            HideWindow(id);
        }
        ShowWindow(WindowID.WindowID_Loading);
    }

    /// <summary>
    /// Opens the windows of the scene just loaded; arg says which the level scene starts on.
    /// </summary>
    public void SceneChangeFinish(SceneNames scene, string arg)
    {
        // Scenes not named in the switch get no window once Loading closes.
        HideWindow(WindowID.WindowID_Loading);
        switch (scene)
        {
            case SceneNames.SceneLevel:
                // "Activity" opens the activity window, "MilitaryUpgrade" and "MilitaryUpgrade2"
                // both open the upgrade window, and any other value, null included, opens the
                // level window.
                if (arg == "Activity")
                {
                    ShowWindow(WindowID.WindowID_Activity);
                }
                else if (arg == "MilitaryUpgrade" || arg == "MilitaryUpgrade2")
                {
                    ShowWindow(WindowID.WindowID_MilitaryUpgrade);
                }
                else
                {
                    ShowWindow(WindowID.WindowID_Level);
                }
                // TopBar is shown last, so it is the newest entry and the back key asks it before
                // the level window.
                ShowWindow(WindowID.WindowID_TopBar);
                break;
            case SceneNames.SceneBattlefield:
            case SceneNames.SceneActivity:
                ShowWindow(WindowID.WindowID_Game);
                break;
            case SceneNames.ScenePreview:
                ShowWindow(WindowID.WindowID_Preview);
                break;
        }
    }
}
