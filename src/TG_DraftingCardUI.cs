/*
 * A drafting card view that goes face down and non-interactive each time it is enabled, and flips
 * open through a two-stage DOTween rotation when OpenCard is called. After that it forwards
 * pointer enter, exit and click to callbacks set by its owner, passing its card index and squad
 * data. The hover callbacks fire only while the button is interactable, so nothing reaches the
 * owner until the flip has finished.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_DraftingCardUI : MonoBehaviour
{
	private int draftingCardIndex;

	public Button cardButton;

	[SerializeField]
	private Sprite closedCardSprite;

	[SerializeField]
	private Sprite openedCardSprite;

	[SerializeField]
	private Image iconImage;

	[SerializeField]
	private Text valueText;

	private Image cardImage;

	[SerializeField]
	private TG_SO_SquadData m_SquadData;

	[HideInInspector]
	public Action<int, TG_SO_SquadData> mouseEnterAction;

	[HideInInspector]
	public Action mouseExitAction;

	[HideInInspector]
	public Action<int, TG_SO_SquadData> mouseClickAction;

	[SerializeField]
	private EventTrigger eventTrigger;

	public TG_SO_SquadData SquadData
	{
		get
		{
			return m_SquadData;
		}
		set
		{
			m_SquadData = value;
		}
	}

	/// <summary>
	/// Start runs once, after the first OnEnable, so these listeners are registered a single time
	/// and stay in place across later disable and enable cycles.
	/// </summary>
	private void Start()
	{
		EventTrigger.Entry enterEntry = new EventTrigger.Entry();
		enterEntry.eventID = EventTriggerType.PointerEnter;
		enterEntry.callback.AddListener(delegate
		{
			OnEnter();
		});
		eventTrigger.triggers.Add(enterEntry);
		EventTrigger.Entry exitEntry = new EventTrigger.Entry();
		exitEntry.eventID = EventTriggerType.PointerExit;
		exitEntry.callback.AddListener(delegate
		{
			OnExit();
		});
		eventTrigger.triggers.Add(exitEntry);
		cardButton.onClick.AddListener(OnClick);
		cardButton.interactable = false;
	}

	/// <summary>
	/// OnEnable runs before Start, so the card Image is fetched lazily here. This resets the
	/// face-down state every time the card is shown again.
	/// </summary>
	private void OnEnable()
	{
		if (!cardImage)
		{
			cardImage = GetComponent<Image>();
		}
		cardImage.sprite = closedCardSprite;
		cardButton.interactable = false;
		iconImage.gameObject.SetActive(false);
		valueText.gameObject.SetActive(false);
	}

	public void OpenCard()
	{
		StartCoroutine(DoOpenCard());
	}

	private IEnumerator DoOpenCard()
	{
		RectTransform myRectTransform = GetComponent<RectTransform>();
		// Waits one frame before rotating.
		yield return null;
		// A zero-duration rotate to 90 degrees turns the card edge-on at once, which hides the
		// sprite swap that follows. The second tween then turns it face-on over 0.2 seconds.
		yield return myRectTransform.DOLocalRotate(new Vector3(0f, 90f, 0f), 0f).WaitForCompletion();
		cardImage.sprite = openedCardSprite;
		iconImage.gameObject.SetActive(true);
		valueText.gameObject.SetActive(true);
		yield return myRectTransform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f).WaitForCompletion();
		cardButton.interactable = true;
		// A pointer that entered during the flip was ignored while the button was not
		// interactable, so the hover is re-checked here.
		CheckIfMouseIfAboveCard();
	}

	/// <summary>
	/// Raycasts all UI at the current mouse position and calls OnEnter for each hit that is this
	/// GameObject. It returns early when nothing is hit.
	/// </summary>
	public void CheckIfMouseIfAboveCard()
	{
		PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
		pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerEventData, raycastResults);
		if (raycastResults.Count <= 0)
		{
			return;
		}
		foreach (RaycastResult raycastResult in raycastResults)
		{
			if (raycastResult.gameObject == base.gameObject)
			{
				OnEnter();
			}
		}
	}

	public void SetUI(Sprite icon, string value)
	{
		iconImage.sprite = icon;
		valueText.text = value;
	}

	public void SetSquadData(TG_SO_SquadData squadData)
	{
		SquadData = squadData;
	}

	public void SetCardIndex(int idx)
	{
		draftingCardIndex = idx;
	}

	public void OnEnter()
	{
		if (cardButton.interactable)
		{
			// mouseEnterAction is invoked without a null check, so it must be assigned before the
			// card becomes interactable.
			mouseEnterAction(draftingCardIndex, SquadData);
		}
	}

	public void OnExit()
	{
		if (cardButton.interactable)
		{
			mouseExitAction();
		}
	}

	/// <summary>
	/// There is no interactable check here because Button does not raise onClick while it is not
	/// interactable.
	/// </summary>
	public void OnClick()
	{
		mouseClickAction(draftingCardIndex, SquadData);
	}
}
