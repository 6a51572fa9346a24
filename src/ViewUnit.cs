/*
 * Base view for a battle unit, driven by a state machine. Init places the unit, marks it alive,
 * caches the CharacterController, binds six unit events and creates a life bar when an
 * Axis2DFrom3D is present. It also creates empty state and sound tables, which subclasses such as
 * ViewXiang fill and then use to pick their starting states. Events either change state (die,
 * repel, stop move, game over) or act directly (life bar, attack speed, attack effect). Update
 * hides the life bar after its timeout and ticks the machine with both scaled and real frame time.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

public class ViewUnit : View
{
    public Transform collider;
    // 骨骼动画
    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// 是否活着
    /// </summary>
    public bool isAlive;
    /// <summary>
    /// 血条
    /// </summary>
    public GameObject lifeBar;
    /// <summary>
    /// 追加法术时显示的火
    /// </summary>
    public Transform attackEffect;
    public Transform changSizeTrans;
    /// <summary>
    /// 是否小怪
    /// </summary>
    public bool isSmallMonster;
    /// <summary>
    /// 是否永久单位(死亡时旋转飞出)
    /// </summary>
    public bool m_isPermanent;
    // 左右找路的探测距离
    public float searchDistance;
    // 索敌的射线距离
    public float attackRadius;
    // 单位自身半径
    public float radius;
    // 前方有阻挡时保持的距离
    public float frontDistance;
    // 朝向左右时身体的欧拉角(MoveState)
    public Vector3 leftRotateY;
    public Vector3 rightRotateY;
    // 朝向左右时墓碑节点的欧拉角
    public Vector3 vecLeftTombAngle;
    public Vector3 vecRightTombAngle;
    // 转向的节点
    public Transform umgTomb;
    // 头部射线的起点
    public Transform m_tranHeadRay;
    // 子弹发射点
    public Transform onMountPoint;
    // 攻击时显示的标记
    public Transform orderTag;
    /// <summary>
    /// 角色控制器
    /// </summary>
    private CharacterController mController;
    /// <summary>
    /// Gives access to the controller cached during Init.
    /// </summary>
    public CharacterController CController
    {
        get
        {
            return mController;
        }
    }
    // 骨骼动画控制器
    public SkeletonAnimation SMyAnimal
    {
        get
        {
            return skeletonAnimation;
        }
    }

    /// <summary>
    /// 单位预置名
    /// </summary>
    private string prefabName;

    /// <summary>
    /// Optional. When the object has no Axis2DFrom3D, no life bar is created and the hit and
    /// timeout logic is skipped.
    /// </summary>
    private Axis2DFrom3D axis;

    /// <summary>
    /// 血条显示时间(秒)
    /// </summary>
    private float axisTime;
    /// <summary>
    /// 血条显示开始时间
    /// </summary>
    private float axisStartTime;
    /// <summary>
    /// 状态机
    /// </summary>
    protected StateMachine<ViewUnit> mStateMachine;
    /// <summary>
    /// 各种状态
    /// </summary>
    protected Dictionary<StateEnum, StateBase<ViewUnit>> mStateDic;
    // 动画名称
    protected Dictionary<UnitAnimStates, string> mSound;

    private GameObject addAttackEffect;

    public float currSpeed = 2f;
    public float currSpeedMax = 200f;
    public Vector3 lookToDir = new Vector3(0, 180, 0);
    public Vector3 moveDir = Vector3.zero;
    /// <summary>
    /// Real time of the previous Update. It starts at 0, so the first frame's real delta equals the
    /// time since startup.
    /// </summary>
    private float lastUpdate;

    public override void Init(Model model)
    {
        base.Init(model);
        isAlive = true;
        // Resetting the position and clearing the rotation means a reused object does not keep its
        // last placement.
        transform.position = (model as ModelUnit).initPosition;
        transform.eulerAngles = Vector3.zero;


        // The controller is looked up only once, and later Init calls keep the cached reference.
        if (null == mController)
        {
            mController = GetComponent<CharacterController>();
        }
        prefabName = (_myModel as ModelUnit).PrefabPath;
        //通知绑定事件
        BindEventHandler();


        // 给骨骼动画时间细粒度控制比例
        if (skeletonAnimation)
        {
            skeletonAnimation.timeScale = 1.0f;
        }
        axis = gameObject.GetComponent<Axis2DFrom3D>();
        if (axis)
        {
            // A new life bar is instantiated on every Init, and Reclaimed destroys it rather than
            // returning it to the factory.
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Military/Prefab/Lifebar"));
            axis.ui = obj.transform;
            // The bar lives under the UI manager's container, not under the unit, and stays hidden
            // until the first hit.
            axis.ui.parent = UIManager.GetInstance().uis;// 改成大厅挂载管理
            axis.SetShow(false);
        }
        axisTime = 2f;
        // A far-future start time keeps Update's timeout check false, because Time.time minus it
        // is negative, until a hit stores the real time.
        axisStartTime = 268435456f;

        // The machine and both tables are rebuilt on every Init. Subclasses must therefore
        // register states and sounds after base.Init, as ViewXiang does.
        mStateMachine = new StateMachine<ViewUnit>(this);
        mStateDic = new Dictionary<StateEnum, StateBase<ViewUnit>>();
        mSound = new Dictionary<UnitAnimStates, string>();
        // The attack effect child is looked up by path and starts hidden.
        attackEffect = transform.FindChild("MyAnimal/AttackEffect");
        if (attackEffect)
        {
            attackEffect.gameObject.SetActive(false);
        }
    }

    // 绑定事件函数
    private void BindEventHandler()
    {
        this.BindModel(UnitEvents.GetAttack, GetAttackHandle);
        this.BindModel(UnitEvents.Die, DieHandle);
        this.BindModel(UnitEvents.Repel, RepelHandle);
        this.BindModel(UnitEvents.SubAttackSpeed, SubAttackSpeed);
        this.BindModel(UnitEvents.StopMove, StopMove);
        this.BindModel(UnitEvents.AddAttack, AddAttack);
    }

    private void GetAttackHandle(object[] arg)
    {
        // Both arguments must be boxed ints. For example, hp 30 and maxHp 120 set the x scale of
        // the bar's second child to 0.25.
        int hp = (int)arg[0];
        int maxHp = (int)arg[1];
        if (axis == null)
            return;
        // Each hit restarts the 2-second display window that Update checks.
        axisStartTime = Time.time;
        Transform shuzhu = axis.ui.GetChild(1);
        shuzhu.gameObject.transform.localScale = new Vector3(((float)hp / maxHp), shuzhu.gameObject.transform.localScale.y, shuzhu.gameObject.transform.localScale.z);
        axis.SetShow(true);
    }

    protected virtual void DieHandle(params object[] arg)
    {
        isAlive = false;

        // Only units on the DefensMilitary layer recompute isSmallMonster, from the first
        // argument. For example, 2500 gives true and 1500 gives false.
        if (gameObject.layer == LayerMask.NameToLayer(Layers.DefensMilitary.ToString()))
        {
            isSmallMonster = (int)arg[0] > 2000;
        }

        // GetState returns null when a subclass has not registered State_Die, and that null is
        // what ChangeState receives.
        mStateMachine.ChangeState(GetState(StateEnum.State_Die), null);
        ReclaimAddAttackEffect();
    }

    void ReclaimAddAttackEffect()
    {
        if (addAttackEffect)
        {
            // The effect goes back under the same path AddAttack used to get it, and the field is
            // cleared so a second call does nothing.
            ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("Magic/prefab/AddAttackEffect", addAttackEffect);
            addAttackEffect = null;
        }
    }

    /// <summary>
    /// Destroys the life bar, returns this object to the factory under the prefab path cached in
    /// Init, and then runs the base reclaim.
    /// </summary>
    public void Reclaimed()
    {
        if (axis)
        {
            GameObject.Destroy(axis.ui.gameObject);
        }
        ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(prefabName, gameObject);
        base.BeReclaimed();
    }

    public virtual void GameOver()
    {
        // Dead units on the DefensMilitary layer keep their current state; every other unit, alive
        // or dead, moves to the game-over state.
        if (gameObject.layer == LayerMask.NameToLayer(Layers.DefensMilitary.ToString()) && !isAlive)
        {
            return;
        }
        mStateMachine.ChangeState(GetState(StateEnum.State_GameOver), null);
    }

    public virtual void RepelHandle(params object[] args)
    {
        StateParam param = new StateParam();
        // args are (float distance, int direction). The casts throw if the boxed types differ.
        param.targetObj = (float)args[0];
        // The int direction becomes the x component; for example, -1 gives (-1, 0, 0).
        param.targetPos = new Vector3((int)args[1], 0, 0);
        mStateMachine.ChangeState(GetState(StateEnum.State_Repel), param);
    }

    public virtual void Flee(Vector3 target)
    {

    }

    public virtual void SubAttackSpeed(params object[] args)
    {
        // The first argument is an int percentage, so 30 becomes 0.3. The event is dropped unless
        // the unit is currently in its registered attack state.
        float percent = (int)args[0] / 100f;
        StateBase<ViewUnit> state = GetState(StateEnum.State_Attack);
        if (UnitFsm.GetCurState() == state)
        {
            (UnitFsm.GetCurState() as AttackState).SubAttackSpeed(percent, (float)args[1]);
        }
    }

    public bool isSubAttackSpeed()
    {
        StateBase<ViewUnit> state = GetState(StateEnum.State_Attack);
        if (mStateMachine.GetCurState() == state)
        {
            // Outside the attack state this always reports false.
            return (mStateMachine.GetCurState() as AttackState).IsSubSpeed;
        }
        return false;
    }

    public void StopMove(params object[] args)
    {
        // The event is ignored when there is no skeleton or while its time scale is 0.
        if (null == skeletonAnimation || skeletonAnimation.timeScale == 0)
        {
            return;
        }
        StateParam param = new StateParam();
        param.targetObj = (float)args[0];
        mStateMachine.ChangeState(GetState(StateEnum.State_StopMove), param);
    }

    public void AddAttack(object[] args)
    {
        // True gets a new effect and attaches it at the unit's origin; false returns the current
        // effect to the factory.
        bool add = (bool)args[0];
        if (add)//追加
        {
            addAttackEffect = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("Magic/prefab/AddAttackEffect");
            addAttackEffect.transform.parent = transform;
            addAttackEffect.transform.localPosition = Vector3.zero;
            addAttackEffect.SetActive(true);
        }
        else
        {
            ReclaimAddAttackEffect();
        }
    }

    void Update()
    {
        // Hides the bar once 2 seconds pass without a hit, then restores the far-future sentinel.
        if (axis && (Time.time - axisStartTime > axisTime))
        {
            axisStartTime = 268435456f;
            axis.SetShow(false);
        }

        float delta = Time.deltaTime;
        // Real time is not affected by Time.timeScale, so the states receive both the scaled delta
        // and the real delta.
        float realTime = Time.realtimeSinceStartup;
        float realDelta = realTime - lastUpdate;
        lastUpdate = realTime;
        if (mStateMachine != null)
        {
            mStateMachine.UpdateState(delta, realDelta);
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnim(UnitAnimStates name, bool loop)
    {
        string str = name.ToString();
        // A looping request for the animation already on track 0 returns without restarting it.
        // Non-looping requests always restart. For example, two looping calls for the same
        // animation keep the first one running.
        if (loop && (null != SMyAnimal.state.GetCurrent(0)))
        {
            if (SMyAnimal.state.GetCurrent(0).animation.name.Equals(str))
            {
                return;
            }
        }
        SMyAnimal.state.SetAnimation(0, str, loop);
    }

    /// <summary>
    /// 单位状态机
    /// </summary>
    public StateMachine<ViewUnit> UnitFsm
    {
        get
        {
            return mStateMachine;
        }
    }
    
    /// <summary>
    /// 根据状态枚举取出相应的状态
    /// </summary>
    /// <param name="enStateID"></param>
    /// <returns></returns>
    public StateBase<ViewUnit> GetState(StateEnum enStateID)
    {
        // Returns null for a state the subclass did not register.
        if (!mStateDic.ContainsKey(enStateID))
        {
            return null;
        }
        return mStateDic[enStateID];
    }

    /// <summary>
    /// 根据状态枚举取出相应的音频
    /// </summary>
    /// <param name="enStateID"></param>
    /// <returns></returns>
    public string GetSound(UnitAnimStates enStateID)
    {
        // Returns an empty string when no sound is registered for that animation state.
        if(!mSound.ContainsKey(enStateID))
        {
            return string.Empty;
        }
        return mSound[enStateID];
    }
}

/// <summary>
/// 象视图
/// </summary>
public class ViewXiang : ViewUnit
{
    public override void Init(Model model)
    {
        base.Init(model);
        // Registers eight states and three sounds in the tables that base.Init has just rebuilt,
        // so Dictionary.Add meets no duplicate keys.
        mStateDic.Add(StateEnum.State_Gravity, new GravityState());
        mStateDic.Add(StateEnum.State_Fall, new FallState());
        mStateDic.Add(StateEnum.State_Move, new MoveState());
        mStateDic.Add(StateEnum.State_Attack, new PunchAttackState());
        mStateDic.Add(StateEnum.State_GameOver, new GameOverState());
        mStateDic.Add(StateEnum.State_Die, new DieState());
        mStateDic.Add(StateEnum.State_Repel, new RepelState());
        mStateDic.Add(StateEnum.State_StopMove, new StopMoveState());

        mSound.Add(UnitAnimStates.drop, "Sound/military/xiang_drop");
        mSound.Add(UnitAnimStates.attack, "Sound/military/xiang_attack_01");
        mSound.Add(UnitAnimStates.die, "Sound/military/xiang_death");

        // Starts in the fall state with gravity as the global state; both must already be
        // registered, or GetState hands the machine null.
        mStateMachine.SetCurrentState(GetState(StateEnum.State_Fall));
        mStateMachine.SetGlobalState(GetState(StateEnum.State_Gravity));
    }
}
