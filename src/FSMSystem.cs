using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Runs FSMStates. The first state added is current from the start, without its DoBeforeEntering;
/// Update runs the current state's Update, then takes the first of its transitions whose condition
/// is true (a state may transition to itself). SetCurrentState has no owner argument, so the system
/// keeps the owner of the last Update; before the first Update the state is entered at its start.
/// </summary>
public class FSMSystem<T>
{
	private FSMState<T>		currentState;
	private T				owner;
	private bool			enterPending;

	// Seconds left for TimerWaitTrans; states set it and the system counts it down each Update.
	public float			waitTime;

	public void AddState( FSMState<T> state )
	{
		if ( currentState == null )
		{
			currentState = state;
		}
	}

	public void SetCurrentState( FSMState<T> state )
	{
		currentState = state;
		enterPending = owner == null;
		if ( !enterPending )
		{
			currentState.DoBeforeEntering( owner );
		}
	}

	public void Update( T owner )
	{
		this.owner = owner;
		if ( currentState == null )
		{
			return;
		}
		if ( enterPending )
		{
			enterPending = false;
			currentState.DoBeforeEntering( owner );
		}
		waitTime -= Time.deltaTime;
		currentState.Update( owner );
		foreach ( KeyValuePair<Func<bool>, FSMState<T>> trans in currentState.transitions )
		{
			if ( trans.Key() )
			{
				currentState.DoBeforeLeaving( owner );
				currentState = trans.Value;
				currentState.DoBeforeEntering( owner );
				return;
			}
		}
	}

	public bool TimerWaitTrans()
	{
		return waitTime <= 0;
	}

	public bool AlwaysTrans()
	{
		return true;
	}
}
