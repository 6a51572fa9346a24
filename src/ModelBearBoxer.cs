/*
 * Troop model that adds nothing to the unit type it extends.
 */
#region Using

using UnityEngine;

#endregion

public class ModelBearBoxer : ModelUnit
{
	#region Constructors

	public ModelBearBoxer()
	{
	}

	#endregion
}
