/// <summary>
/// Core block that carries spoils. After each hit it raises SpoilsChange with the share lost in
/// proportion to hit points: with 100 spoils, HP falling to 50 of 100 releases 50. On collapse it
/// releases whatever remains.
/// </summary>
public class ModelCoreRoom : ModelBlock {

	private int SpoilsWhole;
	private int SpoilsCurrent;
	
	public ModelCoreRoom () {}
	
	public void InitSpoils (int spoils)
	{
		this.SpoilsCurrent = this.SpoilsWhole = spoils;
	}

	public override void GetAttack (int attackValue)
	{
		base.GetAttack (attackValue);
		if (SpoilsWhole > 0) {
			int changeValue = SpoilsCurrent - (int)((float)(SpoilsWhole * HP_Defensive) / (float)HP_DefensiveMax);
			RaiseEvent(EventTypes.SpoilsChange, changeValue);
			SpoilsCurrent -= changeValue;
		}
	}

	public override void Collapse ()
	{
		if (IsAlive) {
			base.Collapse ();
			RaiseEvent(EventTypes.SpoilsChange, SpoilsCurrent);
		}
	}

}
