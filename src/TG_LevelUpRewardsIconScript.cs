/*
 * Reward icon that stores a level number and can show or hide its unlocked marker. It forwards
 * pointer enter and exit events to delegates that other code assigns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TG_LevelUpRewardsIconScript : MonoBehaviour, TG_ITooltipable, IPointerEnterHandler, IPointerExitHandler
{
	#region Private Attributes
	private int m_Level;
	#endregion

	#region Public Attributes
	public int Level
	{
		get
		{
			return m_Level;
		}
		set
		{
			m_Level = value;
		}
	}

	public Image unlockedIconImage;

	public System.Action _mouseEnterAction;
	public System.Action _mouseExitAction;
	#endregion

	public void ShowUnlockedIcon()
	{
		unlockedIconImage.gameObject.SetActive(true);
	}

	public void HideUnlockedIcon()
	{
		unlockedIconImage.gameObject.SetActive(false);
	}

	#region Action / Events
	public void OnPointerEnter(PointerEventData eventData)
	{
		// When a delegate is unassigned, the pointer event does nothing.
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
