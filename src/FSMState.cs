using System;
using System.Collections.Generic;

/// <summary>
/// One state of an FSMSystem: enter, leave and per-frame hooks (no-ops unless overridden), and
/// transitions that the system tests in the order they were added.
/// </summary>
public class FSMState<T>
{
	internal List<KeyValuePair<Func<bool>, FSMState<T>>> transitions = new List<KeyValuePair<Func<bool>, FSMState<T>>>();

	public void AddTransition( Func<bool> condition, FSMState<T> nextState )
	{
		transitions.Add( new KeyValuePair<Func<bool>, FSMState<T>>( condition, nextState ) );
	}

	public virtual void DoBeforeEntering( T owner )
	{
	}

	public virtual void DoBeforeLeaving( T owner )
	{
	}

	public virtual void Update( T owner )
	{
	}
}
