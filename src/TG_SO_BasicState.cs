/*
 * A state asset holding a list of actions and a list of transitions. Entering the state runs each
 * action's StartAction in array order. Each update runs every UpdateAction and then checks the
 * transitions in order. Null arrays are treated as empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_BasicState", menuName = "BehaviorTree/BasicState", order = 1)]
public class TG_SO_BasicState : TG_SO_State
{

	#region Variables
	[SerializeField] private TG_SO_StateAction[] m_Actions;
	/// <summary>
	/// Order matters, because the first transition whose conditions all hold ends the check.
	/// </summary>
	[SerializeField] private TG_Transition[] m_Transitions;
	#endregion

	public override void StartState(TG_StateController controller)
	{
		StartActions(controller);
	}
	public override void UpdateState(TG_StateController controller)
	{
		UpdateActions(controller);
		CheckTransitions(controller);
	}

	private void StartActions(TG_StateController controller)
	{
		if (m_Actions != null)
		{
			for (int i = 0; i < m_Actions.Length; i++)
			{
				m_Actions[i].StartAction(controller);
			}
		}
	}
	private void UpdateActions(TG_StateController controller)
	{
		if (m_Actions != null)
		{
			for (int i = 0; i < m_Actions.Length; i++)
			{
				m_Actions[i].UpdateAction(controller);
			}
		}
	}
	private void CheckTransitions(TG_StateController controller)
	{
		if (m_Transitions != null)
		{
			for (int i = 0; i < m_Transitions.Length; i++)
			{
				TG_Transition currentTransition = m_Transitions[i];

				// A failing transition still requests its FalseState and the loop goes on, so each
				// failing transition asks for its false state before a later one is tried.
				if (currentTransition.IsAllConditonMeets(controller))
				{
					controller.ChangeToState(currentTransition.TrueState);
					// Returning here stops later transitions from replacing the chosen true state.
					return;
				}
				else
				{
					controller.ChangeToState(currentTransition.FalseState);
				}
			}
		}
	}
}
