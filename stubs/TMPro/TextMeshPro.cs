// Stand-in for TMPro (TextMeshPro package): text components holding their text; drawing is a no-op.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] private string m_text = "";
		public virtual string text { get => m_text; set => m_text = value ?? ""; }
	}

	public class TextMeshProUGUI : TMP_Text { }

	// the 3-D text mesh; in the package it shares TMP_Text's base too
	public class TextMeshPro : TMP_Text { }
}
