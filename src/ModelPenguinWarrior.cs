/*
 * Troop model that adds nothing to the unit type it extends.
 */
#region Using

using UnityEngine;

#endregion

public class ModelPenguinWarrior : ModelUnit
{
	#region Constructors

	public ModelPenguinWarrior()
	{
	}

	#endregion
}
