using Sirenix.OdinInspector;
using UnityEngine;

public abstract class TG_StateController : MonoBehaviour
{
	[Header("State Machine")]
	[SerializeField] protected TG_SO_State m_CurrentState = null;
	[SerializeField, ReadOnly] protected TG_SO_State m_LastState = null;
	[SerializeField] protected TG_SO_State m_RemainInState = null;

	public TG_SO_State CurrentState
	{
		get { return m_CurrentState; }
	}

	/// <summary>
	/// Change to a new state (the "remain in state" asset keeps the current one), keeping the old one as last state.
	/// </summary>
	public virtual void ChangeToState(TG_SO_State newState)
	{
		if (newState != m_RemainInState)
		{
			m_LastState = m_CurrentState;
			m_CurrentState = newState;
			if (m_CurrentState)
				m_CurrentState.StartState(this);
		}
	}

	protected virtual void Start()
	{
		if (m_CurrentState)
			m_CurrentState.StartState(this);
	}

	protected virtual void Update()
	{
		if (m_CurrentState)
			m_CurrentState.UpdateState(this);
	}
}
