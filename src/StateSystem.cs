/*
 * Finite state machine over PlayerState objects keyed by StateID. AddState registers each id once,
 * Start enters the first state, and PerformTransition asks the current state where a transition
 * leads. It then runs that state's leaving hook, switches, and runs the new state's entering hook.
 */
using UnityEngine;
using System.Collections.Generic;
public class StateSystem
{

	private Dictionary<StateID, PlayerState> states;
	private PlayerState currentState;
	public StateSystem ()
	{
		states = new Dictionary<StateID, PlayerState> ();
	}

	public PlayerState CurrentState {
		get { return currentState; }
	}

	public void AddState (PlayerState state)
	{
		if (state == null) {
			return;
		}
		if (states.ContainsKey (state.ID)) {
			return;
		}
		// Lets each state request transitions through fsm.
		state.fsm = this;
		states.Add (state.ID, state);
	}

	public void DeleteState (PlayerState state)
	{
		if (state == null) {
			return;
		}
		if (!states.ContainsKey (state.ID)) {
			return;
		}
		states.Remove (state.ID);
	}
	public void PerformTransition (Transition trans)
	{
		if (trans == Transition.NullTransition) {
			return;
		}
		StateID id = currentState.GetOutputState (trans);
		if (id == StateID.NullStateID) {
			return;
		}

		PlayerState state;
		states.TryGetValue (id, out state);

		currentState.DoBeforeLeaving ();
		currentState = state;
		currentState.DoBeforeEntering ();
	}
	public	void Start (StateID id)
	{
		PlayerState state;
		// An unregistered id leaves the current state unchanged.
		bool ok = states.TryGetValue (id, out state);
		if (ok) {
			state.DoBeforeEntering ();
			currentState = state;
		} else {
		}
	}
}
