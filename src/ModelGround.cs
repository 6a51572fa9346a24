/*
 * Ground block that adds nothing beyond ModelBlock.
 */
using UnityEngine;

public class ModelGround : ModelBlock {
	
	public ModelGround () {}
	
}
