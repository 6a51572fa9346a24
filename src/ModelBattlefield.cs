#region Using


using UnityEngine;

#endregion

/// <summary>
/// Singleton holder for the per-level models; Init must run before any sub-model is read, since
/// every field stays null until then.
/// </summary>
public class ModelBattlefield : Core.MVC.Model
{
	#region Fields

	private int curStarNum;

	public ModelGrid modelGrid;
	public ModelCastle modelCastle;
	public ModelRecord modelRecord;
	public ModelMilitary modelMilitary;
	public ModelInventory modelInventory;
	public ModelBattle modelBattle;

	private string curEditBattlefield;

	// The attack item (troop, missile or prop) the player has chosen to use next.
	public int AttackID;

	#endregion

	#region Constructors

	/// <summary> Initializes a new instance of the <see cref="ModelBattlefield"/> class. </summary>
	public ModelBattlefield()
	{
	}

	#endregion

	#region Members

	/// <summary> Inits the models of the given battlefield. </summary>
	/// <param name="curBattlefield">当前战场</param>
	public void Init(string curBattlefield)
	{
		// Sub-models are rebuilt on every Init, so state from a previous level never carries over.
		curEditBattlefield = curBattlefield;
		modelGrid = new ModelGrid();
        modelCastle = new ModelCastle();
        modelRecord = new ModelRecord();
        modelMilitary = new ModelMilitary();
        modelInventory = new ModelInventory();
        modelBattle = new ModelBattle();
        curStarNum = 0;

        // Castle and inventory each load the same table row by battlefield key; grid is
        // initialised first with no key.
        modelGrid.Init();
        modelCastle.Init(curBattlefield);
        modelRecord.Init();
        modelMilitary.Init();
        modelInventory.Init(curBattlefield);
	}

	/// <summary> Releases the battlefield models. </summary>
	public void DestorySelf()
	{
		// After this the sub-model fields are null until the next Init, so callers reaching
		// through Instance will throw.
		modelGrid = null;
        modelCastle = null;
        modelRecord = null;
        modelMilitary = null;
        modelInventory = null;
        modelBattle = null;
	}

	#endregion

    private static ModelBattlefield instance;
    public int CurStarNum
    {
        get
        {
            return curStarNum;
        }
        set
        {
            if (curStarNum != value)
            {
                curStarNum = value;
            }
        }
    }

    /// <summary>
    /// Lazily created on first access and never reset; DestorySelf clears only the sub-models, not
    /// the instance.
    /// </summary>
    public static ModelBattlefield Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ModelBattlefield();
            }
            return instance;
        }
    }

    public string CurEditBattlefield
    {
        get
        {
            return curEditBattlefield;
        }
    }
}
