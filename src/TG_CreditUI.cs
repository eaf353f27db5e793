/*
 * Runs an endlessly rolling credits screen. _ShowCredit activates the object, switches the
 * controller state and starts DoPrepareCreditPanel. That coroutine fills the content container
 * with one TG_CreditContentUI per credit entry, then clones the container once so that two copies
 * exist. Update moves both panels upward each frame and wraps any panel that passes twice the
 * panel height back below the other, which keeps the roll going without a break. Escape or the
 * back button calls _CloseCredit, which hides the screen and restores the main menu state. A left
 * click pauses or resumes the roll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using InControl;
using Sirenix.OdinInspector;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Profiling;
using UnityEngine.Assertions;
using I2.Loc;
using DarkTonic.MasterAudio;
using DarkTonic.MasterAudio.Examples;

public class TG_CreditUI : MonoBehaviour
{

	#region Private Attributes
	[SerializeField]
	private List<TG_CreditData> m_CreditDataList = new List<TG_CreditData>();

	[SerializeField]
	private GameObject m_ContentContainer;

	[SerializeField]
	private GameObject m_CreditContentUIPrefab;

	[SerializeField]
	public Button m_BackButton;

	[SerializeField]
	private float m_ScrollSpeed;

	[SerializeField]
	private bool m_IsRolling;

	/// <summary>
	/// Holds the original container at index 0 and its clone at index 1 once preparation has run.
	/// Until then it is empty, so the loop in Update does nothing.
	/// </summary>
	private List<RectTransform> m_CreditPanelList = new List<RectTransform>();
	private List<GameObject> m_NameGroupList = new List<GameObject>();

	private float m_PanelHeight;
	#endregion
	public void Start()
	{
		m_BackButton.onClick.AddListener(_CloseCredit);
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive())
		{
			m_BackButton.onClick.Invoke();
		}

		if (Input.GetMouseButtonDown(0))
		{
			m_IsRolling = !m_IsRolling;
		}

		if (m_IsRolling)
		{
			for (int i = 0; i < m_CreditPanelList.Count; i++)
			{
				// Unscaled delta time keeps the roll moving even while Time.timeScale is zero.
				m_CreditPanelList[i].anchoredPosition = new Vector2(m_CreditPanelList[i].anchoredPosition.x,
				m_CreditPanelList[i].anchoredPosition.y + m_ScrollSpeed * Time.unscaledDeltaTime);

				// Example with a panel height of 1000: the panels start at y -500 and -2800. Once
				// one passes 2000, it is placed 2300 below the other, the same gap they started
				// with.
				if (m_CreditPanelList[i].anchoredPosition.y > m_PanelHeight * 2f)
				{
					m_CreditPanelList[i].SetAsLastSibling();
					if (i == 0)
					{
						m_CreditPanelList[i].anchoredPosition = new Vector2(m_CreditPanelList[i].anchoredPosition.x,
						m_CreditPanelList[m_CreditPanelList.Count - 1].anchoredPosition.y - m_PanelHeight * 2.3f);
					}
					else
					{
						m_CreditPanelList[i].anchoredPosition = new Vector2(m_CreditPanelList[i].anchoredPosition.x,
						m_CreditPanelList[0].anchoredPosition.y - m_PanelHeight * 2.3f);
					}
				}
			}
		}
	}

	public void _ShowCredit()
	{
		gameObject.SetActive(true);
		if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
		{
			MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.CREDITS);
		}
		m_BackButton.Select();

		// Started after SetActive(true), because Unity cannot start a coroutine on an inactive
		// object.
		StartCoroutine(DoPrepareCreditPanel());

		m_IsRolling = true;
	}

	public void _CloseCredit()
	{
		gameObject.SetActive(false);
		m_IsRolling = false;
		if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
		{
			MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.MAIN_MENU);
		}
		MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.creditsButton.Select();

	}

	private IEnumerator DoPrepareCreditPanel()
	{
		#region Assign title and names into credit data
		for (int i = 0; i < m_CreditDataList.Count; i++)
		{
			// Existing entries are reused and refilled. New ones are instantiated only for data
			// beyond them, and surplus entries are kept.
			if (m_NameGroupList.Count - 1 < i)
			{
				GameObject temp = Instantiate(m_CreditContentUIPrefab, m_ContentContainer.transform, false);
				temp.name = m_CreditContentUIPrefab.name;
				temp.GetComponent<TG_CreditContentUI>().SetData(m_CreditDataList[i].CreditTitle,
																m_CreditDataList[i].PersonNames);
				m_NameGroupList.Add(temp);
			}
			else
			{
				m_NameGroupList[i].GetComponent<TG_CreditContentUI>().SetData(m_CreditDataList[i].CreditTitle,
																			  m_CreditDataList[i].PersonNames);
			}
		}
		#endregion

		yield return null;

		// The clone copies the container with all of its entries and is made only on the first
		// preparation; later calls only reset the positions.
		if (m_CreditPanelList.Count < 2)
		{
			GameObject tempPanel = Instantiate(m_ContentContainer, m_ContentContainer.transform.parent, false);
			m_CreditPanelList.Add(m_ContentContainer.GetComponent<RectTransform>());
			m_CreditPanelList.Add(tempPanel.GetComponent<RectTransform>());
		}

		m_PanelHeight = m_CreditPanelList[0].sizeDelta.y;
		float posX = m_CreditPanelList[0].anchoredPosition.x;
		m_CreditPanelList[0].anchoredPosition = new Vector2(posX, -m_PanelHeight * .5f);
		m_CreditPanelList[1].anchoredPosition = new Vector2(posX, -m_PanelHeight * 2.8f);
	}
}
