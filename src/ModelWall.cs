/*
 * Wall block that adds nothing beyond ModelBlock.
 */
using UnityEngine;

public class ModelWall : ModelBlock {

	public ModelWall () {}

}
