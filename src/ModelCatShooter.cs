/*
 * Troop model that adds nothing to the unit type it extends.
 */
#region Using

using UnityEngine;

#endregion

public class ModelCatShooter : ModelUnit
{
	#region Constructors

	public ModelCatShooter()
	{
	}
	#endregion
}
