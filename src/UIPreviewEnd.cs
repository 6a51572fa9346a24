/*
 * Closing preview screen that fades its background in and then leaves the battle for the level
 * scene. Once the fade finishes, it destroys the battlefield model, releases the fighting-field
 * controller, clears the cached asset prefabs and raises ChangeSceneBegin for the level scene. It
 * has the same tween helpers as the preview window but does not declare IWindowAnimation.
 */
using UnityEngine;
using Core.MVC;

public class UIPreviewEnd : UIBaseWindow
{
    private TweenAlpha tweenAlpha;
    private GameObject go;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_PreviewEnd;
        base.InitWindowOnAwake();
        InitWindowData();

        // Enter and quit both read the tween from this child, so awake setup must run before
        // either of them.
        go = GameUtility.FindDeepChild(gameObject, "background").gameObject;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.WindowType = UIWindowType.Normal;
        windowData.WindowShowMode = UIWindowShowMode.HideOther;
        windowData.WindowColliderMode = UIWindowColliderMode.Normal;
    }

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);
        EnterAnimation(()=> {
            // The teardown runs only after the fade completes. The scene change is raised last,
            // after the battle state has been released.
            ModelBattlefield.Instance.DestorySelf();
            ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_FightingField);
            ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.Clean();
            NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneLevel, "Level");
        });
        
    }

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (tweenAlpha == null)
        {
            tweenAlpha = go.GetComponent<TweenAlpha>();
        }

        tweenAlpha.PlayForward();

        EventDelegate.Set(tweenAlpha.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (tweenAlpha == null)
        {
            tweenAlpha = go.GetComponent<TweenAlpha>();
        }

        tweenAlpha.PlayReverse();

        EventDelegate.Set(tweenAlpha.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        if (tweenAlpha != null)
        {
            tweenAlpha.ResetToBeginning();
        }
    }
}
