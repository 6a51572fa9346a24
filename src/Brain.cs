/*
 * Generic state machine. States get their owner through the owner field and the Enter/Exit/Excute
 * callbacks, and StateMachine holds the current, previous and global states plus a target array
 * shared with the states. SetCurrentState must seed the machine first, because ChangeState does
 * nothing while no current state is set. UpdateState then ticks the global state before the
 * current one.
 */
using UnityEngine;

/// <summary> 状态基类 /// </summary>
public class StateBase<T>
{
	/// <summary>
	/// Set by StateMachine before each Enter, so states can use it outside the callbacks.
	/// </summary>
	public T owner;
	
	public virtual void Enter (T owner, StateParam param)
	{
		
	}
	
	public virtual void Exit (T owner)
	{
		
	}
	
	public virtual void Excute (T owner, float time)
	{
		
	}
}

public class StateParam
{
	public Vector3 targetPos;
	public object targetObj;
}

/// <summary> 状态机 /// </summary>
public class StateMachine<T>
{
	T _owner;
	
	StateBase<T> _currentState;
	StateBase<T> _previousState;
	StateBase<T> _globalState;
	
	GameObject[] _objArray;
	
	public StateMachine (T owner)
	{
		_owner = owner;
		_currentState = null;
		_previousState = null;
		_globalState = null;
	}
	
	public void SetTargets(GameObject[] objAry)
	{
		_objArray = objAry;
	}
	
	public GameObject GetTarget(int index)
	{
		// An index past the end returns null instead of throwing.
		if(index >= _objArray.Length) return null;
		return _objArray[index];
	}
	
	public void SetCurrentState(StateBase<T> state)
	{
		if (state == null) {
			Debug.LogError("设置当前状态时，新状态是空");
			return;
		}
		
		_currentState = state;
		_currentState.owner = _owner;
		// Entered with a null param, so states that read param cannot be seeded this way.
		_currentState.Enter(_owner, null);
	}
	
	public void SetGlobalState(StateBase<T> state)
	{
		this._globalState = state;
		if (state == null) return;
		
		_globalState.owner = _owner;
		_globalState.Enter(_owner, null);
	}
	
	/// <summary>
	/// Changes the state.
	/// </summary>
	/// <param name='state'>
	/// State 本次改变到的状态值
	/// </param>
	/// <param name='param'>
	/// Parameter 本次需要传过来的参数
	/// </param>
	public void ChangeState(StateBase<T> state, StateParam param = null)
	{
		// Changing to the state that is already current runs its Exit and then its Enter again.
		if (_currentState == null || state == null) return;
		
		_currentState.Exit(_owner);
		
		// Only one step back is kept: after A to B, ChangePreviousState goes back to A, and the
		// previous state becomes B.
		_previousState = _currentState;
		_currentState = state;
		_currentState.owner = _owner;
		_currentState.Enter(_owner, param);
	}
	
	public void ChangePreviousState()
	{
		ChangeState(_previousState, null);
	}
	
	public void UpdateState(float tick, float elapsed)
	{
		if (_globalState != null) {
			_globalState.Excute(_owner, tick);
		}
		
		if (_currentState != null) {
			_currentState.Excute(_owner, tick);
		}
	}
	
	public StateBase<T> GetCurState()
	{
		return _currentState;
	}
}
