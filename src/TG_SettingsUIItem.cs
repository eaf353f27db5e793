/*
 * One row of the settings window, shown either as a slider or as a value with previous and next
 * arrows. On arrow rows the arrows appear on mouse hover or joystick selection and hide again on
 * exit or deselection. A selected arrow row registers itself with the controller input manager.
 * When the row is selected without a joystick, the selection is cleared at the end of the frame.
 */
using System.Collections;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class TG_SettingsUIItem : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, ISelectHandler, IDeselectHandler, IPointerExitHandler
{
	/// <summary>
	/// Chooses between a slider and arrow buttons. The ShowIf and HideIf attributes only change
	/// which fields the inspector shows.
	/// </summary>
	public bool m_UseSlider;

	public Text m_ValueText;

	[ShowIf("m_UseSlider", true)]
	public Slider m_Slider;

	[HideIf("m_UseSlider", true)]
	public Button m_NextButton;

	[HideIf("m_UseSlider", true)]
	public Button m_PrevButton;

	public Selectable selfSelectable;

	public int valueIndex;

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (!m_UseSlider)
		{
			m_NextButton.gameObject.SetActive(value: true);
			m_PrevButton.gameObject.SetActive(value: true);
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (!m_UseSlider)
		{
			m_NextButton.gameObject.SetActive(value: false);
			m_PrevButton.gameObject.SetActive(value: false);
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
		{
			if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
			{
				if (!m_UseSlider)
				{
					m_NextButton.gameObject.SetActive(value: true);
					m_PrevButton.gameObject.SetActive(value: true);
                    if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
                    {
                        MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.SetSelectedSettingHandler(this);
                    }
                }
				else if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
				{
					MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.SetSelectedSettingHandler(null);
				}
			}
			else
			{
				// Clearing the selection is deferred to the end of the frame, because the
				// EventSystem does not allow changing the selection while it is still handling the
				// current select.
				StartCoroutine(WaitThenDeselect());
			}
		}
	}

	public void OnDeselect(BaseEventData eventData)
	{
		if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null && MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK && !m_UseSlider)
		{
			m_NextButton.gameObject.SetActive(value: false);
			m_PrevButton.gameObject.SetActive(value: false);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private IEnumerator WaitThenDeselect()
	{
		yield return new WaitForEndOfFrame();
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
	}
}
