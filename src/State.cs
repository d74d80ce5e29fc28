using UnityEngine;

/// <summary>
/// A state of StateManager: a component that is enabled, so its Update runs, only while it is the
/// current state.
/// </summary>
public class State<T> : MonoBehaviour
{
	public T Owner;

	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}
}
