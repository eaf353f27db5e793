/*
 * Holds a list of condition assets and the states to go to when all of them pass or when any
 * fails. IsAllConditonMeets evaluates the conditions against a state controller.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_Transition
{
	[SerializeField] private List<TG_SO_Condition> m_Conditions = new List<TG_SO_Condition>();
	[SerializeField] private TG_SO_State m_TrueState;
	[SerializeField] private TG_SO_State m_FalseState;

	public List<TG_SO_Condition> Conditions { get { return m_Conditions; } set { m_Conditions = value; } }
	public TG_SO_State TrueState { get { return m_TrueState; } set { m_TrueState = value; } }
	public TG_SO_State FalseState { get { return m_FalseState; } set { m_FalseState = value; } }

	/// <summary>
	/// True when every condition of this transition is met by the controller.
	/// </summary>
	public bool IsAllConditonMeets(TG_StateController controller)
	{
		// A null or empty list counts as met, and null entries are skipped. Evaluation stops at
		// the first failing condition.
		if (m_Conditions != null)
		{
			for (int i = 0; i < m_Conditions.Count; i++)
			{
				if (m_Conditions[i] != null && !m_Conditions[i].IsConditionMeet(controller))
				{
					return false;
				}
			}
		}
		return true;
	}
}
