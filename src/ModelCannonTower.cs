/*
 * Tower model that adds nothing beyond ModelDefense.
 */
using UnityEngine;

public class ModelCannonTower : ModelDefense {

	public ModelCannonTower () {}
	
}
