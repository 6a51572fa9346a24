/*
 * At Start, creates a view object bound to the castle edit model, initialises the model and starts
 * an edit controller; OnDestroy tears both down.
 */
using UnityEngine;

public class ManagerEdit : MonoBehaviour {
	private static ManagerEdit _Instance;
	public static ManagerEdit Instance {
		get {
			return _Instance;
		}
	}

	private CtrEdit CTR_Edit;
	// Use this for initialization
	void Start () {
		_Instance = this;
		_Instance.Init();
	}

	public void Init() {
		GameObject go = new GameObject("ViewEidtCastle");
		ViewEditCastle view = go.AddComponent<ViewEditCastle>();
		view.Init(ModelEditCastle.Instance);
		ModelEditCastle.Instance.Init();

		CTR_Edit = new CtrEdit();
		CTR_Edit.Init();
	}
	
	void OnDestroy() {
		ModelEditCastle.Instance.Destroy();
		CTR_Edit.Release();
	}
}
