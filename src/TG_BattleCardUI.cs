/*
 * Runs one card in the player's battle hand. It responds to mouse pointer and selection events,
 * and to a controller drag driven from Update. Hovering or selecting zooms and lifts the card,
 * dragging makes it follow the input, and releasing it far enough above its rest position plays
 * it. Playing hides the card, waits on a static coroutine slot shared by all cards, then calls the
 * injected delegates in order: pay, discard, draw, activate, apply effects, and finally
 * deactivates the card. The tweens on MainPanel, the slow-motion flag and the local interactable
 * flag are the state the handlers share, and a silence animation toggles interactability once it
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Playables;
using TMPro;
using Sirenix.OdinInspector;
using Rensarex.FFT.IsometricCamera;

/// <summary>
/// Abstract base for hand cards. Subclasses supply text display through the three abstract methods
/// and may override the input handlers and the play routine.
/// </summary>
public abstract class TG_BattleCardUI : MonoBehaviour,
												IPointerDownHandler,
												IPointerUpHandler,
												IPointerEnterHandler,
												IPointerExitHandler,
												ISelectHandler,
												IDeselectHandler,
												IDragHandler
{
	/// <summary>
	/// Returns how many times a played card activates. PlayCardRoutine calls it once and runs both
	/// activation loops that many times.
	/// </summary>
	public delegate int GetUsageCount();
	
	#region Inspector
	/// <summary>
	/// Read only at the end of PlayCardRoutine for the perk achievement check, so it must be set
	/// before a card finishes playing.
	/// </summary>
	protected TG_SO_CardData m_CardData;
	
	/// <summary>
	/// OnPointerUp sets this to -1 when a card is played by mouse. The controller release path
	/// leaves it unchanged.
	/// </summary>
	[SerializeField] private int m_SlotIndex;
	
	// ui
	[Header("UI Elements")]
	[SerializeField] private Canvas m_Canvas;
	[SerializeField] private LayoutElement m_LayoutElement;
	
	[Header("Card Components")]
	[SerializeField] private TG_CardComponents m_CardComponents;
	[SerializeField] private TG_SO_CardUISettings m_CardSprites;
	/// <summary>
	/// Added to m_DefCardPosition.y whenever the card is reset, so it is part of the local offset
	/// that the activation threshold measures.
	/// </summary>
	[SerializeField] private float m_HandUIOffsetY;
	/// <summary>
	/// Z euler angle restored on reset. Hover, select and the controller drag zero it out.
	/// </summary>
	[SerializeField] private float m_HandUIRotation;
	/// <summary>
	/// Applied to the canvas while the card is hovered, selected or dragged. ResetCardState returns
	/// the canvas to the sibling index.
	/// </summary>
	[SerializeField] private int m_SelectedSortingOrder;
	[Header("Card Settings")]
	[SerializeField] private float m_MinPosYDistToActivate = 2f;
	/// <summary>
	/// Added to the card's current local Y when it is hovered or selected, animated over
	/// m_ZoomSpeed seconds.
	/// </summary>
	[SerializeField] private float m_HoveredOffsetPosY = 200f;

	[Header("Card Anim Settings")]
	[SerializeField] protected float m_DefSize = 1.3f;
	[SerializeField] private float m_ZoomSize = 1.3f;
	/// <summary>
	/// Used as the duration, in seconds, of both the zoom tween and the lift tween.
	/// </summary>
	[SerializeField] private float m_ZoomSpeed = 0.15f;
	/// <summary>
	/// Duration, in seconds, of the move to screen center when a controller drag begins.
	/// </summary>
	[SerializeField] private float m_MoveSpeed = 0.1f;
	/// <summary>
	/// Each tween sets its own field to null on completion, so a null field means that animation is
	/// idle.
	/// </summary>
	protected Tween m_ZoomTween;
	protected Tween m_MoveTween;
	protected Tween m_MoveTween2;
	/// <summary>
	/// Rest local position. ResetCardState uses it as the base, and every play check measures the
	/// rise from its Y.
	/// </summary>
	[ReadOnly]
	[SerializeField]
	private Vector3 m_DefCardPosition;

	// input
	[Header("Interactibility")]
	[ReadOnly]
	[SerializeField]
	private bool m_Interactable = true;
	[ReadOnly]
	[SerializeField]
	private bool m_CanBeReused = true;

	// cards active stuff
	[Header("SavedActions")]
	private System.Action<Vector3> m_ActivateCardDelegate;
	/// <summary>
	/// PlayCardRoutine invokes all five of these delegates unconditionally. Each must be assigned
	/// before a card is played, or the call throws NullReferenceException.
	/// </summary>
	private System.Action m_ActivateCardEffectsDelegate;
	private System.Action m_DiscardCardDelegate;
	private System.Action m_DrawCardDelegate;
	private System.Action m_PayUsageCostDelegate;

	// settings
	[Header("Setting")]
	[SerializeField]
	private TG_SO_Settings m_Settings;

	// vfx
	[Header("Vfx")]
	[SerializeField] private TG_BattleCardVfx m_BattleCardVfx;
	/// <summary>
	/// Object flown from the silence source to the card before the silenced overlay blinks.
	/// </summary>
	[SerializeField] private GameObject m_MovingSilenceVfx;
	/// <summary>
	/// Cleared by its own OnKill, so null means no silence animation is pending.
	/// </summary>
	protected Sequence m_MovingSilenceVfxSeq;

	// others
	[Header("Others")]
	[SerializeField] private TG_SO_BattleResources m_BattleResources;
	[SerializeField] protected TG_SO_GameParameters m_GameParameters;
	/// <summary>
	/// Set true only when the move-to-center tween completes. From then on Update calls
	/// DragUpdateFunction every frame, until StopCardDragController clears it.
	/// </summary>
	[SerializeField] protected bool controllerDragging = false;   // if we are causing a controller drag
	[SerializeField] protected Vector3 translateDirection;   // position to move the card
	/// <summary>
	/// When true, DragUpdateFunction moves the card with the input axes. When false,
	/// BeginControllerDrag turns on camera control instead.
	/// </summary>
	[SerializeField] protected bool useDragCard = false;    // for debug only

	public GetUsageCount m_GetUsageCount;
	#endregion

	#region Variables
	/// <summary>
	/// Ensures slow motion, the audio snapshot and desaturation are applied once per drag and
	/// undone on release.
	/// </summary>
	protected bool m_InSlowMo = false;

	/// <summary>
	/// Hit point of the last play, returned by GetCardVisualPosition.
	/// </summary>
	protected Vector3 m_LastVisualPos = Vector3.zero;

	/// <summary>
	/// Static, so one slot is shared by every card instance. DoPlayCard waits on whatever routine
	/// is stored here before starting its own.
	/// </summary>
	protected static Coroutine CurrentPlayCardCoroutine = null;
	#endregion

	#region Getter / Setter
	public Canvas CardCavas
	{
		get { return m_Canvas; }
		set { m_Canvas = value; }
	}
	protected LayoutElement LayoutElement
	{
		get { return m_LayoutElement; }
		set { m_LayoutElement = value; }
	}
	public TG_CardComponents CardComponents
	{
		get { return m_CardComponents; }
		set { m_CardComponents = value; }
	}
	public float MinPosYDistToActivate
	{
		get { return m_MinPosYDistToActivate; }
		set { m_MinPosYDistToActivate = value; }
	}
	public float HoveredOffsetPosY
	{
		get { return m_HoveredOffsetPosY; }
		set { m_HoveredOffsetPosY = value; }
	}
	public int DefaultSortingOrder
	{
		get
		{
			// Uses the hierarchy position as the resting canvas order, so cards overlap in sibling
			// order when not selected.
			return transform.GetSiblingIndex();
		}
	}
	public int SelectedSortingOrder
	{
		get
		{
			return m_SelectedSortingOrder;
		}
		set
		{
			m_SelectedSortingOrder = value;
		}
	}
	public Vector3 DefCardPosition
	{
		get { return m_DefCardPosition; }
		set { m_DefCardPosition = value; }
	}
	public bool Interactable
	{
		get
		{
			// Combines the player manager's CanPlayCards with the local flag. After setting this
			// to true, reading it back can still return false while cards cannot be played.
			return MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.CanPlayCards() && m_Interactable;
		}
		set


		{
			m_Interactable = value;
		}
	}
	public bool CanBeReused
	{
		get { return m_CanBeReused; }
		set { m_CanBeReused = value; }
	}
	public System.Action<Vector3> ActivateCardDelegate
	{
		get { return m_ActivateCardDelegate; }
		set { m_ActivateCardDelegate = value; }
	}
	public System.Action ActivateCardEffectsDelegate
	{
		get { return m_ActivateCardEffectsDelegate; }
		set { m_ActivateCardEffectsDelegate = value; }
	}
	public System.Action DiscardCardDelegate
	{
		get { return m_DiscardCardDelegate; }
		set { m_DiscardCardDelegate = value; }
	}
	public System.Action DrawCardDelegate
	{
		get { return m_DrawCardDelegate; }
		set { m_DrawCardDelegate = value; }
	}
	public System.Action PayUsageCostDelegate
	{
		get { return m_PayUsageCostDelegate; }
		set { m_PayUsageCostDelegate = value; }
	}
	public TG_SO_BattleResources BattleResources
	{
		get { return m_BattleResources; }
		set { m_BattleResources = value; }
	}
	public TG_SO_CardUISettings CardSprites
	{
		get { return m_CardSprites; }
		set { m_CardSprites = value; }
	}
	public int SlotIndex
	{
		get { return m_SlotIndex; }
		set { m_SlotIndex = value; }
	}
	public float HandUIOffsetY
	{
		get { return m_HandUIOffsetY; }
		set { m_HandUIOffsetY = value; }
	}
	public float HandUIRotation
	{
		get { return m_HandUIRotation; }
		set { m_HandUIRotation = value; }
	}
	public TG_BattleCardVfx BattleCardVfx
	{
		get { return m_BattleCardVfx; }
		private set
		{
			m_BattleCardVfx = value;
		}
	}

	#endregion

	#region Unity Lifecycle
	/// <summary>
	/// ResetCardState dereferences the canvas and card components, so these must be assigned in the
	/// inspector before Awake.
	/// </summary>
	protected virtual void Awake()
	{
		ResetCardState();
		CanBeReused = true;
		m_MovingSilenceVfxSeq = null;
	}
	protected virtual void Update()
	{
		if (controllerDragging)
		{
			DragUpdateFunction();
		}
	}
	protected virtual void OnEnable()
	{
		// Subscriptions here are matched by the removals in OnDisable, so repeated enable and
		// disable cycles do not stack language handlers.
		ResetCardState();

		// update texts on change language
		m_Settings.m_ChangeLanguageCallback += UpdateCardName;
		m_Settings.m_ChangeLanguageCallback += UpdateCardDesc;
	}
	protected virtual void OnDisable()
	{
		ResetCardState();
		CanBeReused = true;
		// remove update texts on change language
		m_Settings.m_ChangeLanguageCallback -= UpdateCardName;
		m_Settings.m_ChangeLanguageCallback -= UpdateCardDesc;
	}
	#endregion

	#region Utility
	public abstract void DisplayDataOnCard(TG_BattleCard battleCard);
	public abstract void UpdateCardName();
	public abstract void UpdateCardDesc();
	/// <summary>
	/// Compares mana with the cost. For example, 3 mana against a cost of 4 gives false, which
	/// disables the card and shows the no-mana overlay.
	/// </summary>
	public void UpdateCardInteractibilityByCost(float usageCost)
	{
		float currentMana = BattleResources.GetCurrentMana();
		bool isEnoughMana = currentMana >= usageCost;
		SetEnoughMana(isEnoughMana);
	}
	/// <summary>
	/// For example, a current cost of 2 against a base of 3 shows the text in the positive color, 4
	/// against 3 in the negative color, and 3 against 3 in the neutral color.
	/// </summary>
	public void UpdateCardCostTextColor(float currentUsageCost, float baseUsageCost)
	{
		CardComponents.CostText.text = currentUsageCost.ToString();

		if (currentUsageCost < baseUsageCost)
		{
			CardComponents.CostText.color = TG_Stat.GetPositiveStatColor();
		}
		else if (currentUsageCost > baseUsageCost)
		{
			CardComponents.CostText.color = TG_Stat.GetNegativeStatColor();
		}
		else
		{
			CardComponents.CostText.color = TG_Stat.GetNeutralStatColor();
		}
	}
	public void SetEnoughMana(bool isEnoughMana)
	{
		Interactable = isEnoughMana;
		// The disabled overlay is shared with silence, so this overwrites any silence sprite
		// currently shown.
		CardComponents.DisabledImage.GetComponent<Image>().sprite = CardSprites.NoMana;
		CardComponents.DisabledImage.SetActive(!isEnoughMana);
	}

	#endregion

	#region Card Action : Set Silence
	/// <summary>
	/// Silencing builds a DOTween sequence. It optionally flies the trail vfx from silenceSource to
	/// the card, then blinks the overlay, and only sets Interactable at the end, so the card stays
	/// playable while the animation runs. Unsilencing is instant and invokes onComplete
	/// synchronously.
	/// </summary>
	public virtual void SetSilence(bool isSilence, Vector3? silenceSource, System.Action onComplete = null)
	{
		if (isSilence)
		{
			// Finishing the previous sequence first fires its OnComplete, so its interactability
			// change and callback run before it is replaced.
			CompleteSilenceSequence();
			m_MovingSilenceVfxSeq = DOTween.Sequence();

			// A null source skips the trail and only blinks the overlay.
			if (silenceSource != null)
			{
				// trail move
				Vector3 targetPos = CardComponents.MainPanel.transform.position;
				Debug.Log(gameObject.name + " silent pos :" + targetPos);
				m_MovingSilenceVfxSeq.AppendCallback(delegate ()
				{
					m_MovingSilenceVfx.transform.localScale = Vector3.zero;
					m_MovingSilenceVfx.transform.position = silenceSource.Value;
					m_MovingSilenceVfx.gameObject.SetActive(true);
				});
				m_MovingSilenceVfxSeq.Append(m_MovingSilenceVfx.transform.DOScale(1f, 0.15f).SetEase(Ease.OutBack));
				m_MovingSilenceVfxSeq.Append(m_MovingSilenceVfx.transform.DOMove(targetPos, 0.6f).SetEase(Ease.InOutQuart));
				m_MovingSilenceVfxSeq.Append(m_MovingSilenceVfx.transform.DOScale(0f, 0.15f).SetEase(Ease.InBack));
				m_MovingSilenceVfxSeq.AppendInterval(0.15f);
				m_MovingSilenceVfxSeq.AppendCallback(delegate ()
				{
					m_MovingSilenceVfx.gameObject.SetActive(false);
				});
			}

			Image disabledImage = CardComponents.DisabledImage.GetComponent<Image>();
			m_MovingSilenceVfxSeq.AppendCallback(delegate ()
			{
				disabledImage.sprite = CardSprites.Silence;
				disabledImage.gameObject.SetActive(true);
			});
			// Four yoyo loops of 0.6 seconds each take 2.4 seconds. An even loop count ends at the
			// starting alpha, and OnComplete also forces the color back to white.
			m_MovingSilenceVfxSeq.Append(disabledImage.DOFade(0f, 0.6f).SetLoops(4, LoopType.Yoyo));
			m_MovingSilenceVfxSeq.AppendInterval(0.15f);
			m_MovingSilenceVfxSeq.OnComplete(delegate ()
			{
				disabledImage.color = Color.white;
				Interactable = !isSilence;

				onComplete?.Invoke();
			});
			m_MovingSilenceVfxSeq.OnKill(delegate ()
			{
				m_MovingSilenceVfxSeq = null;
			});

			// Scales playback so the whole sequence lasts SilenceSeqDuration. With a source, the
			// natural length is 0.15+0.6+0.15+0.15+2.4+0.15 = 3.6 seconds. A SilenceSeqDuration of
			// 1.8 gives a timeScale of 2.
			float multipler = m_MovingSilenceVfxSeq.Duration(true) / m_GameParameters.SilenceSeqDuration;
			m_MovingSilenceVfxSeq.timeScale = multipler;
			m_MovingSilenceVfxSeq.Play();
		}
		else
		{
			Image disabledImage = CardComponents.DisabledImage.GetComponent<Image>();
			disabledImage.color = Color.white;
			disabledImage.gameObject.SetActive(false);
			Interactable = !isSilence;

			onComplete?.Invoke();

		}
	}
	/// <summary>
	/// Complete jumps the sequence to its end, which runs the remaining callbacks and OnComplete.
	/// </summary>
	public void CompleteSilenceSequence()
	{
		if (m_MovingSilenceVfxSeq != null)
		{
			if (m_MovingSilenceVfxSeq.IsActive() && !m_MovingSilenceVfxSeq.IsComplete())
			{
				Debug.Log("m_MovingSilenceVfxSeq.Complete();");
				m_MovingSilenceVfxSeq.Complete();
			}
		}
	}
	#endregion

	#region Action
	/// <summary>
	/// Hides the visual and waits one frame. It then waits on the shared play coroutine if one is
	/// stored, and starts this card's routine on this MonoBehaviour.
	/// </summary>
	protected IEnumerator DoPlayCard(Vector3 hitPoint)
	{
		m_LastVisualPos = hitPoint;
		CardComponents.MainPanel.SetActive(false);
		yield return null;
		if (CurrentPlayCardCoroutine != null)
		{
			Debug.Log("wait for CurrentPlayCardCoroutine to finish");
			yield return CurrentPlayCardCoroutine;
		}
		CurrentPlayCardCoroutine = StartCoroutine(PlayCardRoutine(hitPoint));
	}
	/// <summary>
	/// Each step yields a frame, so pay, discard and draw take effect on separate frames before the
	/// activations.
	/// </summary>
	protected virtual IEnumerator PlayCardRoutine(Vector3 hitPoint)
	{
		// pay usage cost and push card to bottom
		PayUsageCostDelegate();
		yield return null;

		// put the card to discard pile
		DiscardCardDelegate();
		yield return null;

		// draw another card
		DrawCardDelegate();
		yield return null;

		transform.SetSiblingIndex(99);
		// Taking the card out of the layout group lets the remaining hand reflow while this card
		// finishes playing.
		LayoutElement.ignoreLayout = true;

		yield return null;

		/// card usage effect
		// trigger the card effect
		int usageCount = m_GetUsageCount();
		for (int i = 0; i < usageCount; i++)
		{
			ActivateCardDelegate.Invoke(hitPoint);

			yield return new WaitForSeconds(0.3f);
		}

		for (int i = 0; i < usageCount; i++)
		{
			ActivateCardEffectsDelegate.Invoke();
		}

		// reset this card (for deactivating)
		CurrentPlayCardCoroutine = null;
		gameObject.SetActive(false);

		// The achievement requires exactly three usages on a card that has perk data.
		if (usageCount == 3 && m_CardData.PerkData != null)
		{
			MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.TRIPLE_CAST_ON_PERK_CARD);
		}
		// this card will deactivate itself at the end of the sequence
	}
	#endregion

	#region Card Interaction
	/// <summary>
	/// Finishes the zoom tween and kills the move tween so neither overwrites the values set
	/// afterward. It then restores sorting order, position with the hand offset, rotation, scale,
	/// the highlighter and alpha.
	/// </summary>
	protected void ResetCardState()
	{
		if (m_ZoomTween != null)
		{
			m_ZoomTween.Complete();
			m_ZoomTween = null;
		}
		if (m_MoveTween != null)
		{
			m_MoveTween.Kill();
			m_MoveTween = null;
		}
		CardCavas.sortingOrder = DefaultSortingOrder;
		Vector3 newPos = m_DefCardPosition;
		newPos.y += HandUIOffsetY;
		CardComponents.MainPanel.transform.localPosition = newPos;
		CardComponents.MainPanel.transform.eulerAngles = new Vector3(0f, 0f, m_HandUIRotation);

		Vector3 newSize = Vector3.one * m_DefSize;
		CardComponents.MainPanel.transform.localScale = newSize;


		CardComponents.Highlighter.SetActive(false);
		CardComponents.MainPanel.GetComponent<CanvasGroup>().alpha = 1f;
	}
	public Vector3 GetCardVisualPosition()
	{
		return m_LastVisualPos;
	}
	/// <summary>
	/// Sets world rotation to zero, not to the hand angle, so the hovered card stands upright.
	/// </summary>
	private void ResetCardRotation()
	{
		CardComponents.MainPanel.transform.eulerAngles = new Vector3(0f, 0f, 0f);
	}
	/// <summary>
	/// While a card is held, the controller state switches to confirm-play and camera mouse control
	/// is disabled. OnPointerUp restores both, but only when Interactable.
	/// </summary>
	public virtual void OnPointerDown(PointerEventData eventData)
	{
		if (Interactable)
		{
			CardCavas.sortingOrder = SelectedSortingOrder;
			MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.CONFIRM_PLAY_CARD);
			MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(false);
		}
	}
	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		// Gated on CanPlayCards rather than Interactable, so a card without enough mana still
		// zooms on hover.
		if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.CanPlayCards())
		{
			CardCavas.sortingOrder = SelectedSortingOrder;

			{
				/// scales the card + move up a little bit
				// Zoom
				if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance != null)
				{
					MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SetHandCardAngle(false);
				}
				ResetCardRotation();
				if (m_ZoomTween != null)
				{
					if (!m_ZoomTween.IsComplete())
					{
						// Completing snaps the old zoom to its end before a new zoom tween takes
						// over the field.
						m_ZoomTween.Complete();
					}
				}

				m_ZoomTween = CardComponents.MainPanel.transform.DOScale(m_ZoomSize, m_ZoomSpeed);
				m_ZoomTween.stringId = "card zoom in";
				m_ZoomTween.OnComplete(delegate ()
				{
					m_ZoomTween = null;
				});
				m_ZoomTween.Play();

				// Move
				if (m_MoveTween != null)
				{
					if (!m_MoveTween.IsComplete())
					{
						m_MoveTween.Kill(false);
					}
				}
				// The lift target is taken from the current local position. If an earlier lift was
				// killed partway, the card rises from where that lift stopped.
				Vector3 newPos = CardComponents.MainPanel.transform.localPosition;
				newPos.y += HoveredOffsetPosY;
				m_MoveTween = CardComponents.MainPanel.transform.DOLocalMove
				(
					newPos,
					m_ZoomSpeed
				);
				m_MoveTween.stringId = "card move up";
				m_MoveTween.OnComplete(delegate ()
				{
					m_MoveTween = null;
				});
				m_MoveTween.Play();
			}
		}
	}
	public virtual void OnPointerExit(PointerEventData eventData)
	{
		// Exit clears drag state and fully resets the card, discarding any hover zoom and lift.
		MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard = false;
		ResetCardState();
		MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
	}
	public virtual void OnPointerUp(PointerEventData eventData)
	{
		MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard = false;

		// Slow motion is undone before the Interactable check, so time scale recovers even if the
		// card became unplayable mid-drag.
		if (m_InSlowMo)
		{
			Time.timeScale = 1f;
			MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0.3f);
			MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(0f);
			m_InSlowMo = false;
		}

		if (Interactable)
		{
			// activate the card
			if (CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y >= MinPosYDistToActivate)
			{
				SlotIndex = -1;
				// The pointer's screen position is passed as the play hit point.
				StartCoroutine(DoPlayCard(eventData.position));
			}
			// re-position the card if not enough distance travel
			else
			{
				ResetCardState();
				CardComponents.MainPanel.SetActive(true);
			}

			MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.NORMAL_IN_GAME);
			MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(true);
		}
	}
	/// <summary>
	/// Cancels the hover tweens so they stop fighting the direct placement below. The card follows
	/// the pointer at half scale, and slow motion starts once the card rises past the play
	/// threshold.
	/// </summary>
	public virtual void OnDrag(PointerEventData eventData)
	{
		if (Interactable)
		{
			MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard = true;
			// update the ui based on drag
			if (m_ZoomTween != null)
			{
				m_ZoomTween.Complete();
				m_ZoomTween = null;
			}
			if (m_MoveTween != null)
			{
				m_MoveTween.Kill();
				m_MoveTween = null;
			}
			float sourceYPos = CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y;
			if (sourceYPos >= MinPosYDistToActivate && !m_InSlowMo)
			{
				Time.timeScale = m_GameParameters.BATTLE_SLOWMO_VALUE;
				MyTools_GenericSingleton<TG_AudioManager>.Instance.BattleSloMoSnapshot.TransitionTo(1.3f);
				MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(-50f);
				m_InSlowMo = true;

			}
			CardCavas.sortingOrder = SelectedSortingOrder;
			CardComponents.MainPanel.transform.position = eventData.position;
			CardComponents.Highlighter.SetActive(sourceYPos >= MinPosYDistToActivate);
			MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(false);

			CardComponents.MainPanel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
	}
	/// <summary>
	/// The navigation counterpart of hover. It also registers this card as the player manager's
	/// selected card, and zooms and lifts the card the same way.
	/// </summary>
	public virtual void OnSelect(BaseEventData eventData)
	{
		if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.CanPlayCards())
		{
			MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SetSelectedCardController(this);
			if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance != null)
			{
				MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SetHandCardAngle(false);
			}
			ResetCardRotation();
			CardCavas.sortingOrder = SelectedSortingOrder;

			// Zoom
			if (m_ZoomTween != null)
			{
				if (!m_ZoomTween.IsComplete())
				{
					m_ZoomTween.Complete();
				}
			}
			m_ZoomTween = CardComponents.MainPanel.transform.DOScale(m_ZoomSize, m_ZoomSpeed);
			m_ZoomTween.stringId = "card zoom in";
			m_ZoomTween.OnComplete(delegate ()
			{
				m_ZoomTween = null;
			});
			m_ZoomTween.Play();

			// Move
			if (m_MoveTween != null)
			{
				if (!m_MoveTween.IsComplete())
				{
					m_MoveTween.Kill();
				}
			}

			Vector3 newPos = CardComponents.MainPanel.transform.localPosition;
			newPos.y += HoveredOffsetPosY;
			m_MoveTween = CardComponents.MainPanel.transform.DOLocalMove
			(
				newPos,
				m_ZoomSpeed
			);
			m_MoveTween.stringId = "card move up";
			m_MoveTween.OnComplete(delegate ()
			{
				m_MoveTween = null;
			});
			m_MoveTween.Play();

		}
	}
	/// <summary>
	/// Clears the selected card, resets the visuals and hides tooltips.
	/// </summary>
	public virtual void OnDeselect(BaseEventData eventData)
	{
		MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SetSelectedCardController(null);
		ResetCardState();
		MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
	}
	
	/// <summary>
	/// Tweens the card to the screen center. Free movement begins only when the tween completes and
	/// sets controllerDragging.
	/// </summary>
	public void BeginControllerDrag()
	{
		if (Interactable)
		{
			MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard = true;
			MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.CONFIRM_PLAY_CARD);
			CardCavas.sortingOrder = SelectedSortingOrder;
			if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
			{
				if (!useDragCard)
				{
					MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.enableCameraControl = true;
				}
			}

			// Move
			Vector3 midPoint = MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.SCREEN_CENTER_POINT;
			if (m_MoveTween2 != null)
			{
				if (!m_MoveTween2.IsComplete())
				{
					m_MoveTween2.Kill(false);
				}
			}
			m_MoveTween2 = CardComponents.MainPanel.transform.DOMove
			(
				midPoint,
				m_MoveSpeed
			);
			m_MoveTween2.stringId = "card move center";
			m_MoveTween2.OnComplete(delegate ()
			{
				m_MoveTween2 = null;
				// make the card able to move freely
				controllerDragging = true;
				ResetCardRotation();
			});
			m_MoveTween2.Play();

			MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(false);
		}

	}

	/// <summary>
	/// Called every frame by Update during a controller drag. It kills all tweens, applies slow
	/// motion past the threshold and optionally moves the card with the axes. Finally it forces
	/// scale to 0.5 through a zero-length tween.
	/// </summary>
	public virtual void DragUpdateFunction()
	{
		if (Interactable)
		{
			// if move tween is done
			// for some reason the tweeng needs to be complete to be able to move it properly
			if (m_ZoomTween != null)
			{
				m_ZoomTween.Complete();
				m_ZoomTween = null;
			}
			if (m_MoveTween != null)
			{
				m_MoveTween.Kill();
				m_MoveTween = null;
			}
			if (m_MoveTween2 != null)
			{
				m_MoveTween2.Kill();
				m_MoveTween2 = null;
			}
			float sourceYPos = CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y;


			if (sourceYPos >= MinPosYDistToActivate && !m_InSlowMo)
			{
				Time.timeScale = m_GameParameters.BATTLE_SLOWMO_VALUE;
				MyTools_GenericSingleton<TG_AudioManager>.Instance.BattleSloMoSnapshot.TransitionTo(1.3f);
				MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(-50f);
				m_InSlowMo = true;
			}

			CardCavas.sortingOrder = SelectedSortingOrder;

			if (useDragCard)
			{
				// The step is per frame and not multiplied by deltaTime. An axis of 1 moves the
				// card 25 units every frame, whatever the frame rate or slow motion.
				float speed = 25f;
				float verticalAxis = Input.GetAxis("Vertical") * speed;
				float horizontalAxis = Input.GetAxis("Horizontal") * speed;

				translateDirection = new Vector3(horizontalAxis, verticalAxis, 0);
				CardComponents.MainPanel.transform.Translate(translateDirection);
			}

			CardComponents.Highlighter.SetActive(sourceYPos >= MinPosYDistToActivate);
			MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(false);

			// Zooms from the main panel position to the currect position
			m_ZoomTween = CardComponents.MainPanel.transform.DOScale(0.5f, 0f);
			m_ZoomTween.stringId = "card zoom in";
			m_ZoomTween.OnComplete(delegate ()
			{
				m_ZoomTween = null;
			});
			m_ZoomTween.Play();
		}
	}

	/// <summary>
	/// Ends a controller drag. Passing true for cancelCardUsage always returns the card to the
	/// hand. Otherwise it plays at MainPanel's world position when it has risen far enough.
	/// </summary>
	public virtual void StopCardDragController(bool cancelCardUsage)
	{
		if (Interactable)
		{
			MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard = false;
			if (m_InSlowMo)
			{
				Time.timeScale = 1f;
				MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0.3f);
				MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(0f);
				m_InSlowMo = false;
			}

			// activate the card
			if (CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y >= MinPosYDistToActivate && !cancelCardUsage)
			{
				StartCoroutine(DoPlayCard(CardComponents.MainPanel.transform.position));
			}
			// re-position the card if not enough distance travel
			else
			{
				ResetCardState();
				CardComponents.MainPanel.SetActive(true);
			}
			controllerDragging = false;
			MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.NORMAL_IN_GAME);
			MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(true);
		}

	}

	#endregion
	/// <summary>
	/// Waits 0.1 real seconds, which slow motion does not stretch, and then restores the hand's
	/// fanned angle only if nothing is selected.
	/// </summary>
	IEnumerator ResetCardAngle()
	{
		yield return new WaitForSecondsRealtime(0.1f);
		if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance != null)
		{
			if (EventSystem.current.currentSelectedGameObject == null)
			{
				MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SetHandCardAngle(true);
			}
		}
	}
}
