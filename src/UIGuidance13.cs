/*
 * Runs a two-step tutorial for the activity screen. ShowWindow clones the level-select button onto
 * this window and routes its click to UIActivity.ClickJinZhan. SecondStep is public and is not
 * called in this class; it replaces that clone with a clone of the first difficulty item. Clicking
 * the item clone destroys it, hides the window and stores 1 under the PlayerPrefs key
 * ActivityGuidance.
 */
using UnityEngine;

public class UIGuidance13 : UIBaseWindow 
{
    GameObject firstBtn;
    GameObject secondBtn;
    Transform fatherBtn;
    Transform itemBtn;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Guidance13;
        InitWindowData();

        firstBtn = GameUtility.FindDeepChild(gameObject, "first").gameObject;
        secondBtn = GameUtility.FindDeepChild(gameObject, "second").gameObject;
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

        FirstStep();
    }
    void FirstStep()
    {
        Transform father = GameObject.Find("SelectLevel/JinZhan").transform;
        fatherBtn = GameObject.Instantiate(father) as Transform;
        fatherBtn.parent = father.parent;
        fatherBtn.localPosition = father.localPosition;
        fatherBtn.localRotation = father.localRotation;
        fatherBtn.localScale = father.localScale;
        // Reparented twice, so the clone keeps the world position of the real button and covers
        // it.
        fatherBtn.parent = transform;

        firstBtn.SetActive(true);
        secondBtn.SetActive(false);

        UIBtnListener temBtn = UIBtnListener.Get(fatherBtn.gameObject);
        // The id 0 is passed, but BtnClick ignores its id.
        temBtn.SetClickListener(BtnClick, 0);
    }
    void BtnClick(GameObject go , int id)
    {
        UIActivity uiAcitvity = (UIActivity)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Activity);
        uiAcitvity.ClickJinZhan();
    }
    public void SecondStep()
    {
        firstBtn.SetActive(false);
        secondBtn.SetActive(true);
        // Reads fatherBtn without a check, so FirstStep must have run before SecondStep.
        GameObject.DestroyObject(fatherBtn.gameObject);

        Transform father = GameObject.Find("SelectDifficulty/ItemGrid/DiafficultyItem1").transform;

        itemBtn = GameObject.Instantiate(father) as Transform;
        itemBtn.parent = father.parent;
        itemBtn.localPosition = father.localPosition;
        itemBtn.localRotation = father.localRotation;
        itemBtn.localScale = father.localScale;
        itemBtn.parent = transform;

        DifficultItem temp = father.GetComponent<DifficultItem>();
        // The clone gets the original item's level and difficulty types.
        itemBtn.GetComponent<DifficultItem>().Init(temp.LevelType, temp.DifficultyType);

        UIEventListener.Get(itemBtn.gameObject).onClick = (GameObject obj) =>
            {
                // The item clone is destroyed in the click itself, because this class has no
                // HideWindow override to remove it.
                GameObject.DestroyObject(itemBtn.gameObject);
                UIManager.GetInstance().HideWindow(windowID);

                // The flag is written after the hide call. PlayerPrefs keeps it across sessions.
                PlayerPrefs.SetInt("ActivityGuidance", 1);
            };
    }
}
