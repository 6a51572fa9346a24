/*
 * Base view for a placed block. Init loads textures, builds the normal and hurt materials and a
 * lifebar UI, and binds model events; subclasses register in the battlefield grid and set up their
 * AI. The handlers then react to hits with a red flash and the lifebar. They react to freezing by
 * disabling the AI until Update restores it, and to destruction or collapse by leaving the grid
 * and deactivating.
 */
using UnityEngine;
using Core.Asset;

//地块显示基类
public class ViewBlock : Core.MVC.View {

	//子弹发射位置
	public Transform _creatNode;
	//加入网格时使用的节点
	public Transform _gridNodes;
	//关联网格里的item
	protected GridItemInfo _gridItem;
	public bool _isLive;
	//死亡回调
	protected System.Action _destoryAction;
	//防御ai
	protected DefenseAIBase _AI;
	protected DefenseAIBase _searchAI;
	private float _lastFrozenTime;
	private Material _originalMaterial;
	private Material _hurtMaterial;
	private float _hurtShowTime;
	protected Animator _anim;
	private float _keepLifebarTime;
	private float _lastShowLifebarTime;
	private Axis2DFrom3D _axis2DFromPointBase;
	/// <summary>
	/// Time.time minus this large value stays negative, and no elapsed time exceeds it, so the
	/// timed checks in Update stay off until a handler sets real values.
	/// </summary>
	private float _frozenTime = 268435456f;
	private float _lastHurtTime = 268435456f;

	public ViewBlock() : base () {	}

	public override void Init(Core.MVC.Model _model)
	{
		_destoryAction = null;
		_originalMaterial = new Material (Shader.Find ("Unlit/Texture"));
		_originalMaterial.color = Color.white;
		_hurtMaterial = new Material (Shader.Find ("Diffuse"));
		_hurtMaterial.color = Color.white;
		base.Init(_model);
		_isLive = true;
		BindEventHandler();
		_AI = null;
		_searchAI = null;
		_hurtShowTime = 0.2f;
		_lastHurtTime = 268435456f;
		_anim = this.gameObject.GetComponentInChildren<Animator> ();

		//图片要单独设置
		string[] names = (_model as ModelBlock).IcoName.Split(new char[]{'<'}); 
		MeshRenderer[] temps = gameObject.GetComponentsInChildren<MeshRenderer>();
		for( int i = 0 ; i < temps.Length ; ++i )
		{
			int count = (temps[i]).materials.Length ;
			for( int j = 0; j < count ; ++j ){
				Texture2D _pic =  Resources.Load("ModelTexture/" + names[j] ,typeof (Texture2D)) as Texture2D;
				(temps[i]).materials[j].mainTexture = _pic;
			}
		}

		GameObject lifebarPrefab = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("Building/Prefab/lifebar");
		// Axis2DFrom3D must be on this object; the lifebar prefab becomes its UI, is moved under
		// the UI root and starts hidden.
		_axis2DFromPointBase = this.gameObject.GetComponent<Axis2DFrom3D>();
		_axis2DFromPointBase.ui = lifebarPrefab.transform;
		_axis2DFromPointBase.ui.parent = UIManager.GetInstance().uiRoot;
		_axis2DFromPointBase.SetShow (false);
		_keepLifebarTime = 2.0f;
		_lastShowLifebarTime = 268435456f;
	}

	//绑定事件
	private void BindEventHandler()
	{
		BindModel( ( BlockEvents.BeDestory) , BeDestoryHandle );
		BindModel( ( BlockEvents.Collapse) , CollapseHandle );
		BindModel( ( BlockEvents.BeFrozen) , FrozenHandle );
		BindModel( ( BlockEvents.GetAttack) , GetAttackHandle );
	}

	//加入网格
	protected void RegistToGrid( GridItemType _itemType )
	{
		_gridItem = new GridItemInfo();
		_gridItem.mod = _myModel;
		_gridItem.type = _itemType;
		// The same GridItemInfo is added at each grid node child's position, so one block occupies
		// several cells; UnRegistFromGrid removes it at those same positions.
		foreach( Transform child in _gridNodes )
		{
			ModelBattlefield.Instance.modelGrid.AddItemAt( _gridItem , child.position);
		}
	}

	//取消关联
	private void UnRegistFromGrid()
	{
		foreach( Transform child in _gridNodes )
		{
			ModelBattlefield.Instance.modelGrid.RemoveItemAt( _gridItem , child.position);
		}
	}

	//被彻底破环
	protected void BeDestoryHandle( object[] args )
	{
		UnRegistFromGrid();
		BeRemoved();
		if( _destoryAction != null ) {
			_destoryAction();
		}
	}

	//被挤回去的话需要保持一会时间
	protected void CollapseHandle( object[] args )
	{
		float time = (_myModel as ModelBlock).Repair_HP;
		// The block leaves the grid at half the repair time and vanishes at the full time: for
		// example, Repair_HP 4 gives 2 and 4 seconds.
		Invoke("UnRegistFromGrid" , time*0.5f);
		Invoke("BeRemoved" , time);
	}

	//被冻结
	private void FrozenHandle( object[] args )
	{
		float time = (float)(args[0]);
		_lastFrozenTime = Time.time;
		_frozenTime = time;
		//停止计算
		DefenseAIBase[] temps = this.gameObject.GetComponents<DefenseAIBase>();
		foreach( DefenseAIBase ai in temps )
		{
			ai.Disabled();
		}
		//冻结动画
		string frozenEffectPath = "Magic/prefab/";
		frozenEffectPath += "FrozenEffect";
		GameObject frozen = ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(frozenEffectPath);
		ViewFrozenEffect viewShow = frozen.GetComponent<ViewFrozenEffect>();
		viewShow.Init( time , frozenEffectPath , this);
		viewShow.transform.position = this.gameObject.transform.position;
		frozen.SetActive( true );
	}

	protected void BeRemoved()
	{
		_isLive = false;
		this.gameObject.SetActive( false );
		GameObject.Destroy (_axis2DFromPointBase.ui.gameObject);
	}

	public void Update()
	{
		//冻结buff消除后，重新开始计算
		if( ( Time.time - _lastFrozenTime ) > _frozenTime ) {
			if (_searchAI != null) {
				_searchAI.Active ();
			} else if (_AI != null) {
				_AI.Active ();
			}
			_frozenTime = 268435456f;
			_lastFrozenTime = Time.time;
		}
		//受击闪烁效果
		if ((Time.time - _lastHurtTime) > _hurtShowTime) {
			_lastHurtTime = 268435456f;
			MeshRenderer[] temps = gameObject.GetComponentsInChildren<MeshRenderer> ();
			for (int i = 0; i < temps.Length; ++i) {
				//防止材质为空
				if (null == temps [i].sharedMaterial) {
					continue;
				}
				Texture temp = temps [i].sharedMaterial.mainTexture;
				temps [i].sharedMaterial = _originalMaterial;
				temps [i].sharedMaterial.color = Color.white;
				temps [i].sharedMaterial.mainTexture = temp;
			}
		}
		//关闭lifebar的显示
		if (_axis2DFromPointBase) {
			if ((Time.time - _lastShowLifebarTime) > _keepLifebarTime) {
				_lastShowLifebarTime = 268435456f;
				_axis2DFromPointBase.SetShow (false);
			}
		}
	}


	public virtual void GetAttackHandle( object[] args )
	{
		if (!_isLive) {
			return;
		}
		_lastHurtTime = Time.time;
		MeshRenderer[] temps = gameObject.GetComponentsInChildren<MeshRenderer> ();
		for (int i = 0; i < temps.Length; ++i) {
			if (null == temps [i].sharedMaterial) {
				continue;
			}
			Texture temp = temps [i].sharedMaterial.mainTexture;
			temps [i].sharedMaterial = _hurtMaterial;
			temps [i].sharedMaterial.color = Color.red;
			temps [i].sharedMaterial.mainTexture = temp;
		}

		_lastShowLifebarTime = Time.time;
		// Child 1 of the lifebar is scaled along x by the remaining share of defensive HP: 30 of
		// 120 gives 0.25.
		Transform back = _axis2DFromPointBase.ui.GetChild (1);
		back.gameObject.transform.localScale = new Vector3(((MyModel as ModelBlock).HP_Defensive / (float)(MyModel as ModelBlock).HP_DefensiveMax), back.gameObject.transform.localScale.y , back.gameObject.transform.localScale.z );
		_axis2DFromPointBase.SetShow (true);
		int blood = (int)args [0];
		// When the blood argument is 0 or less, a box effect spawns at the block. Toggling it off
		// then on forces a fresh activation even if the pooled object was already active, and it
		// is passed back to the pool with 2.
		if (blood <= 0) {
			string name = "Building/Prefab/";
			name += "Box_effect";
			GameObject effect = ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset (name);
			effect.transform.position = this.gameObject.transform.position;
			effect.SetActive (false);
			effect.SetActive (true);
			ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset (name, effect, 2);
		}
	}
}
