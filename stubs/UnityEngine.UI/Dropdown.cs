// Stand-in for UnityEngine.UI.Dropdown (Unity UI): a list of options and the chosen index, raising onValueChanged on change.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Setting value clamps it into the options: with three options, 7 becomes 2 and raises
	/// onValueChanged(2) unless 2 was already chosen; with no options, any value becomes 0.
	/// </summary>
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] private string m_Text;
			public OptionData() { }
			public OptionData(string text) { m_Text = text; }
			public string text { get => m_Text; set => m_Text = value; }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] private Text m_CaptionText;
		[SerializeField] private int m_Value;
		[SerializeField] private List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

		public List<OptionData> options => m_Options;
		public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		public int value { get => m_Value; set => Set(value, true); }

		private void Set(int input, bool notify)
		{
			int v = m_Options.Count == 0 ? 0 : Mathf.Clamp(input, 0, m_Options.Count - 1);
			if (v == m_Value) return;
			m_Value = v;
			RefreshShownValue();
			if (notify) m_OnValueChanged.Invoke(v);
		}

		public void AddOptions(List<string> options)
		{
			foreach (string s in options) m_Options.Add(new OptionData(s));
			RefreshShownValue();
		}

		public void AddOptions(List<OptionData> options)
		{
			m_Options.AddRange(options);
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			m_Options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}

		/// Shows the chosen option's text on the caption.
		public void RefreshShownValue()
		{
			if (m_CaptionText == null) return;
			m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
		}
	}
}
