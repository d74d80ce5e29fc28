using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// States by number, each a disabled component on the owner's object until it is changed to.
/// </summary>
public class StateManager<TState, TOwner> where TOwner : Component
{
	private Dictionary<TState, State<TOwner>> m_States = new Dictionary<TState, State<TOwner>>();
	private State<TOwner> m_Current = null;

	public TState CurrentStateNo { get; private set; }

	public void AddState(TState no, System.Type type, TOwner owner)
	{
		State<TOwner> state = (State<TOwner>)owner.gameObject.AddComponent(type);
		state.Owner = owner;
		state.enabled = false;
		m_States[no] = state;
	}

	/// <summary>
	/// A state never added, or the current one, is ignored.
	/// </summary>
	public void Change(TState no)
	{
		State<TOwner> next;
		if(!m_States.TryGetValue(no, out next) || next == m_Current) return;

		if(m_Current != null)
		{
			m_Current.OnExit();
			m_Current.enabled = false;
		}
		m_Current = next;
		CurrentStateNo = no;
		next.enabled = true;
		next.OnEnter();
	}
}
