/*
 * MonoBehaviour holding a serialized UILabel field; its Start does nothing.
 */
using UnityEngine;

public class SizeSet : MonoBehaviour
{
	private void Start()
	{
	}
	public UILabel lblSize;
}
