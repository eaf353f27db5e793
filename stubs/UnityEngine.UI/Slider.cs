// Stand-in for UnityEngine.UI.Slider and Scrollbar (Unity UI): a value kept within its range, raising onValueChanged on change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, false); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, false); } }
		public float value { get => m_Value; set => Set(value, true); }

		private void Set(float input, bool notify)
		{
			// Unlike Unity's Slider, there is no wholeNumbers rounding here; the value is only
			// clamped to the range.
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (v == m_Value) return;
			m_Value = v;
			if (notify) m_OnValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] private float m_Value;
		[SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

		public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public float value { get => m_Value; set => Set(value, true); }

		private void Set(float input, bool notify)
		{
			float v = Mathf.Clamp01(input);
			if (v == m_Value) return;
			m_Value = v;
			if (notify) m_OnValueChanged.Invoke(v);
		}
	}
}
