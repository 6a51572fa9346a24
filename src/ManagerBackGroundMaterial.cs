/*
 * Sets the material of the scene object named "Far", picking it from the list by level, at Start
 * or on demand through the static Instance.
 */
using UnityEngine;

public class ManagerBackGroundMaterial : MonoBehaviour {
	public Material[] materials;

	public static ManagerBackGroundMaterial Instance;
	void Awake() {
		Instance = this;
	}
	// Use this for initialization
	void Start () {
		this.ChangeMaterial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeMaterial() {
		GameObject go = GameObject.Find("Far");
		if(null == go) {
			return;
		}

		int level = ToolSingleton<LevelManager>.Instance.CurrentLevel;
		// The material index moves on once every ten levels, so level 25 gives index 2, clamped to
		// the last entry when the list is shorter.
		level = level / 10;

		if(level >= this.materials.Length) {
			level = this.materials.Length - 1;
		}

		go.renderer.material = this.materials[level];
	}
}
