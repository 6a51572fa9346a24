/*
 * MonoBehaviour base for a battle scene. Init creates a ViewBattlefield component on a new
 * GameObject, binds it to ModelBattlefield.Instance and starts the combat music. Most other
 * methods fetch that component and forward queries or commands to it. mIsBattleOver is set by
 * GameOver, cleared by Restart and exposed through IsBattleOver. Init must run before any method
 * that reads ViewBatterfield, since that field is only assigned there.
 */
using UnityEngine;

public class BattleBase : MonoBehaviour
{
    /// <summary>
    /// Holds the GameObject created in Init. The ViewBattlefield component is looked up on it on
    /// every call rather than cached.
    /// </summary>
    private GameObject ViewBatterfield = null;
    protected bool mIsBattleOver = false;

    public virtual void Init()
    {
        ViewBatterfield = new GameObject("ViewBattlefield");
        ViewBattlefield viewBattlefield = ViewBatterfield.AddComponent<ViewBattlefield>();
        viewBattlefield.Init(ModelBattlefield.Instance);

        ToolSingleton<ManagerSound>.Instance.SetBackgroundMusic("Sound/background/combat_music");
    }

    public virtual void Restart()
    {
        mIsBattleOver = false;
        // Coroutines are stopped before the battlefield model is destroyed and the prefab factory
        // is cleaned, so none keeps running after that teardown.
        StopAllCoroutines();
        ModelBattlefield.Instance.DestorySelf();
        ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.Clean();
    }

    public virtual void GameOver()
    {
        ViewBattlefield viewBattlefield = ViewBatterfield.GetComponent<ViewBattlefield>();

        // If the component is missing, the battle is not marked over and coroutines keep running.
        if (viewBattlefield == null)
            return;

        viewBattlefield.GameOver();
        StopAllCoroutines();
        mIsBattleOver = true;
    }


    public int GetMilitaryLifeCount(string modelID)
    {
        // Outside GS_Game_Play the count is reported as 0 without asking the view.
        if (ToolSingleton<ManagerGameState>.Instance.GameState != GameState.GS_Game_Play)
        {
            return 0;
        }

        ViewBattlefield viewBattlefield = ViewBatterfield.GetComponent<ViewBattlefield>();

        if (viewBattlefield == null)
            return 0;

        return viewBattlefield.GetMilitaryLifeCount(modelID);
    }

    public void MilitaryFlee(Vector3 attackerPos)
    {
        if (ToolSingleton<ManagerGameState>.Instance.GameState != GameState.GS_Game_Play)
        {
            return;
        }

        ViewBattlefield viewBattlefield = ViewBatterfield.GetComponent<ViewBattlefield>();

        if (viewBattlefield == null)
            return;

        viewBattlefield.Flee(attackerPos);
    }

    public Vector3 GetCastlePos(string modelId)
    {
        ViewBattlefield viewBattlefield = ViewBatterfield.GetComponent<ViewBattlefield>();

        if (viewBattlefield == null)
            return Vector3.zero;

        return viewBattlefield.GetCastlePos(modelId);
    }

    public void EnableShake()
    {
        ObjectShake objectShake = gameObject.GetComponent<ObjectShake>();
        // Expects an ObjectShake component on this same GameObject. The two values go straight to
        // its Init.
        objectShake.Init(0.5f,0.7f);                                       // 震动控件
    }

    /// <summary>
    /// The cells show for maxTime seconds, 2 by default.
    /// </summary>
    public void ShowNonemptyGridAround(float maxTime = 2)
    {
        ViewBattlefield viewBattlefield = ViewBatterfield.GetComponent<ViewBattlefield>();

        if (viewBattlefield == null)
            return;

        viewBattlefield.ShowNonemptyGridAround(maxTime);
    }

    /// <summary>
    /// Read-only view of mIsBattleOver. It is true from GameOver until the next Restart.
    /// </summary>
    public bool IsBattleOver
    {
        get
        {
            return mIsBattleOver;
        }
    }
}
