/*
 * Relic icon in a relic bar. InitRelic fills in the sprite, the data and the stack count. The
 * pointer handlers only raise _mouseEnterAction and _mouseExitAction, so hover behaviour comes
 * from whatever code assigns those actions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Small relic icon with a stack count, showing the relic tooltip on hover.
/// </summary>
public class TG_RelicIconScript : MonoBehaviour, TG_ITooltipable, IPointerEnterHandler, IPointerExitHandler
{
	#region Private Attributes
	[SerializeField] private Image m_RelicIconImage;
	[SerializeField] private Text m_RelicCountText;

	private TG_SO_RelicData m_RelicData;
	private int m_RelicCount;
	#endregion

	#region Public Attributes
	public TG_SO_RelicData RelicData { get => m_RelicData; private set => m_RelicData = value; }
	public int RelicCount { get => m_RelicCount; private set => m_RelicCount = value; }

	public System.Action _mouseEnterAction;
	public System.Action _mouseExitAction;
	#endregion

	/// <summary>
	/// m_RelicIconImage and m_RelicCountText are used without checks, so both must be assigned
	/// before InitRelic is called.
	/// </summary>
	public void InitRelic(Sprite relicIcon, TG_SO_RelicData relicData, int relicCount)
	{
		RelicData = relicData;
		RelicCount = relicCount;

		m_RelicIconImage.sprite = relicIcon;
		m_RelicCountText.text = relicCount.ToString();
		// A single relic shows no number: the count appears only from 2 upward.
		m_RelicCountText.gameObject.SetActive(relicCount > 1);
	}

	#region Action / Events
	/// <summary>
	/// When no action is assigned, entering or leaving does nothing.
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (_mouseEnterAction != null)
		{
			_mouseEnterAction();
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (_mouseExitAction != null)
		{
			_mouseExitAction();
		}
	}
	#endregion
}
