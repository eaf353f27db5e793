// Stand-in for UnityEngine.UI.InputField (Unity UI): holds text, raises onValueChanged on change and onEndEdit when editing ends.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Select or submit on an active, interactable field sets an editing flag; deselect, disable or
	/// a second submit clears it and raises onEndEdit once. A change of text raises onValueChanged,
	/// and null becomes empty.
	/// </summary>
	public class InputField : Selectable, ISubmitHandler
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] private string m_Text = "";
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		private bool m_Editing;

		public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }

		public string text
		{
			get => m_Text;
			set
			{
				value = value ?? "";
				if (m_Text == value) return;
				m_Text = value;
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		/// Starts editing (the host then sets text and submits or deselects).
		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_Editing = true;
		}

		/// Ends editing, raising onEndEdit with the text.
		public void DeactivateInputField()
		{
			if (!m_Editing) return;
			m_Editing = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			if (m_Editing) DeactivateInputField(); else ActivateInputField();
		}

		protected override void OnDisable()
		{
			DeactivateInputField();
			base.OnDisable();
		}
	}
}
