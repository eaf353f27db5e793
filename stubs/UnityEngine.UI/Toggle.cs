// Stand-in for UnityEngine.UI.Toggle and ToggleGroup (Unity UI): an on/off value raising onValueChanged on change; a group keeps one toggle on.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleGroup m_Group;
		[SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		public bool isOn { get => m_IsOn; set => Set(value, true); }

		public void SetIsOnWithoutNotify(bool value) => Set(value, false);

		public ToggleGroup group
		{
			get => m_Group;
			set
			{
				if (m_Group == value) return;
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null && IsActive())
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn) m_Group.NotifyToggleOn(this, true);
				}
			}
		}

		private bool InActiveGroup => m_Group != null && m_Group.isActiveAndEnabled && IsActive();

		private void Set(bool value, bool notify)
		{
			// When Unity's Toggle keeps the last toggle of such a group on, it still raises
			// onValueChanged with true; here the refused change returns with no event.
			if (m_IsOn == value) return;
			// the last toggle on in a group that may not be all off stays on
			if (!value && InActiveGroup && !m_Group.m_AllowSwitchOff && !m_Group.AnyOtherOn(this)) return;
			m_IsOn = value;
			if (value && InActiveGroup) m_Group.NotifyToggleOn(this, notify);
			if (notify) m_OnValueChanged.Invoke(m_IsOn);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn && m_Group.isActiveAndEnabled) m_Group.NotifyToggleOn(this, true); }
		}

		protected override void OnDisable()
		{
			if (m_Group != null) m_Group.UnregisterToggle(this);
			base.OnDisable();
		}

		private void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData) => Press();
	}

	public class ToggleGroup : UIBehaviour
	{
		/// <summary>
		/// Unity exposes this as the public allowSwitchOff property; here it is only an internal
		/// field.
		/// </summary>
		[SerializeField] internal bool m_AllowSwitchOff;
		private readonly List<Toggle> m_Toggles = new List<Toggle>();

		public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

		internal bool AnyOtherOn(Toggle except)
		{
			foreach (Toggle t in m_Toggles) if (t != null && t != except && t.isOn) return true;
			return false;
		}

		/// Turns every other toggle of the group off.
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (t == null || t == toggle || !t.isOn) continue;
				if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			}
		}
	}
}
