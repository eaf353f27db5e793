/*
 * Drives a spell card in the battle hand. It fills the card's name, description and frame from
 * spell data and localized text, then lets the player drag it with the mouse or a controller
 * toward a target area. While the dragged card is at least MinPosYDistToActivate from
 * DefCardPosition, it calls the pick and targeting delegates with the spell manager's target point
 * and enters slow motion: a reduced time scale, an audio snapshot and a desaturated camera,
 * tracked by m_InSlowMo. On release the card is played through DoPlayCard if it is far enough and
 * the target is valid; otherwise it is reset and the unpick delegate runs. Silencing the card
 * while it is aimed undoes slow motion and cancels the aim the same way.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rensarex.FFT.IsometricCamera;

public class TG_SpellCardUI : TG_BattleCardUI
{
    #region Event delegates
    /// <summary>
    /// Called with no null check on each drag frame spent beyond the activation distance, so it
    /// must be assigned before any drag gets that far.
    /// </summary>
    private Action m_PickSpellDelegate;
    /// <summary>
    /// Called with no null check on every failed release, on each drag frame spent back inside the
    /// activation distance, and when a silence cancels aiming.
    /// </summary>
    private Action m_UnpickSpellDelegate;
    /// <summary>
    /// Receives the spell manager's target point and whether it is valid, on every drag frame
    /// beyond the activation distance, even when the target is invalid.
    /// </summary>
    private Action<Vector3,bool> m_SpellTargetingDelegate;

    public Action PickSpellDelegate
    {
        get => m_PickSpellDelegate;
        set => m_PickSpellDelegate = value;
    }
    public Action UnpickSpellDelegate
    {
        get => m_UnpickSpellDelegate;
        set => m_UnpickSpellDelegate = value;
    }
    public Action<Vector3,bool> SpellTargetingDelegate
    {
        get => m_SpellTargetingDelegate;
        set => m_SpellTargetingDelegate = value;
    }
    #endregion

    #region Display data
    /// <summary>
    /// The cast to TG_SO_SpellData assumes the battle card carries spell data. The localized name
    /// falls back to the asset's CardName only when the localizer returns null, not when it returns
    /// an empty string.
    /// </summary>
    public override void DisplayDataOnCard(TG_BattleCard battleCard)
    {
        m_LastVisualPos = CardComponents.MainPanel.transform.position;
        m_CardData = battleCard.CardData;

        var cardData = (TG_SO_SpellData) m_CardData;

        string cardName = TG_Localizer.GetSpellName(cardData.CardID);
        CardComponents.NameText.text = cardName == null ? cardData.CardName : cardName;
        string cardDescription = TG_Localizer.GetSpellDescription(cardData.CardID);
        CardComponents.DescText.text = cardDescription;

        // The discard effect's tooltip name is wrapped in bold rich-text tags and appended to the
        // description. For example, the description "Deals damage" with the effect name "Burn"
        // gives "Deals damage. <b>Burn</b>".
        string cardEffectDescription = "";
        if (cardData.DiscardBehavior != null)
        {
            cardEffectDescription = "<b>" + TG_Localizer.GetCardEffectTooltipName(cardData.DiscardBehavior.LocalizationID) + "</b>";
        } 
        // The ". " separator is added only when both parts are non-empty. With no description, the
        // text is just the bold effect name.
        if (cardEffectDescription != "" && cardEffectDescription != null &&
            cardDescription != "" && cardDescription != null)
        {
            CardComponents.DescText.text += ". ";
        }
        CardComponents.DescText.text += cardEffectDescription;

        ((Image)CardComponents.CardIcon).sprite = cardData.CardIcon;

        // Undoes the raised sorting order set while dragging and puts the card back under its
        // layout group, so it returns to its slot in the hand.
        CardCavas.sortingOrder = DefaultSortingOrder;
        LayoutElement.ignoreLayout = false;
        CardComponents.MainPanel.SetActive(true);
        // A level of 2 or more gets the leveled-up frame. Level 1 or lower gets the default frame.
        if (cardData.CardLevel > 1)
        {
            CardComponents.CardFrame.sprite = CardSprites.LeveledUpFrame;
        }
        else
        {
            CardComponents.CardFrame.sprite = CardSprites.NotLeveledUpFrame;
        }

    }
    /// <summary>
    /// Re-reads only the localized name for the stored card data. Unity's object bool check makes
    /// this do nothing when no data is stored or the asset has been destroyed.
    /// </summary>
    public override void UpdateCardName()
    {
        if (m_CardData)
        {
            var spellData = (TG_SO_SpellData)m_CardData;

            string cardName = TG_Localizer.GetSpellName(spellData.CardID);
            CardComponents.NameText.text = cardName == null ? m_CardData.CardName : cardName;
        }
    }

    /// <summary>
    /// Repeats the description and effect assembly from DisplayDataOnCard, so any change to one
    /// should be mirrored in the other.
    /// </summary>
    public override void UpdateCardDesc()
    {
        if (m_CardData)
        {
            var spellData = (TG_SO_SpellData)m_CardData;

            string cardDescription = TG_Localizer.GetSpellDescription(spellData.CardID);
            CardComponents.DescText.text = cardDescription;

            string cardEffectDescription = "";
            if (spellData.DiscardBehavior != null)
            {
                cardEffectDescription = "<b>" + TG_Localizer.GetCardEffectTooltipName(spellData.DiscardBehavior.LocalizationID) + "</b>";
            }
            if (cardEffectDescription != "" && cardEffectDescription != null &&
                cardDescription != "" && cardDescription != null)
            {
                CardComponents.DescText.text += ". ";
            }
            CardComponents.DescText.text += cardEffectDescription;
        }
    }
    #endregion

    #region Mouse pointer
    /// <summary>
    /// Slow motion is left before anything else, so the time scale, audio snapshot and saturation
    /// are restored whether the card is played or reset.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard = false;

        if (m_InSlowMo)
        {
            Time.timeScale = 1;
            MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0.3f);
            MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(0);
            m_InSlowMo = false;
        }

        if (Interactable)
        {
            TG_ChromaManagerInGame chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerInGame;

            //Check for distance
            float dist = Vector3.Distance(CardComponents.MainPanel.transform.localPosition, DefCardPosition);

            Vector3 targetPos;
            // A card is played only when three things hold: it has been dragged far enough in
            // local space, the spell manager reports a valid target, and the pointer is not over
            // other UI. Failing any one of these sends it down the reset path.
            bool validTarget = MyTools_GenericSingleton<TG_SpellManager>.Instance.IsOnCorrectTargetArea(out targetPos);
            if (dist >= MinPosYDistToActivate && validTarget
                && !IsOnTopOfUI(eventData))
            {
                StartCoroutine(DoPlayCard(targetPos));
                if (chromaManager != null)
                {
                    chromaManager.PlaySpellCardEvent();
                }
            }
            else
            {
                // A failed release restores the card's state, shows its panel again and lets the
                // unpick delegate clear the targeting.
                ResetCardState();
                CardComponents.MainPanel.SetActive(true);
                UnpickSpellDelegate();

                if (chromaManager != null)
                {
                    chromaManager.NormalChroma();
                }
            }

            // Runs after either outcome. It gives back the camera's mouse control, which each drag
            // frame turns off, and clears the barrier and grid marker shown during aiming.
            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(true);
            MyTools_GenericSingleton<TG_SpellManager>.Instance.DeactivateBuildingsBarrier();
            MyTools_GenericSingleton<TG_SpellManager>.Instance.ClearGridMarker();
        }
    }
    /// <summary>
    /// Adds the spell tooltip on top of the base hover behavior, and only when card data is set.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (m_CardData)
        {
            var spellData = (TG_SO_SpellData)m_CardData;
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData);
        }
    }
    /// <summary>
    /// Shows the same spell tooltip when the card is selected through the event system rather than
    /// hovered.
    /// </summary>
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        if (m_CardData)
        {
            var spellData = (TG_SO_SpellData)m_CardData;
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData);
        }
    }
    /// <summary>
    /// The zoom tween is completed, which jumps to its end values, while the move tween is killed
    /// where it stands. Neither can then fight the pointer for the panel's transform.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        if (Interactable)
        {
            MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard = true;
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

            TG_ChromaManagerInGame chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerInGame;

            CardCavas.sortingOrder = SelectedSortingOrder;
            // The panel follows the pointer before the distance test, so the test uses this
            // frame's position.
            CardComponents.MainPanel.transform.position = eventData.position;
            if (Vector3.Distance(CardComponents.MainPanel.transform.localPosition, DefCardPosition) >= MinPosYDistToActivate 
                && !IsOnTopOfUI(eventData))
            {
                var validTarget = MyTools_GenericSingleton<TG_SpellManager>.Instance.IsOnCorrectTargetArea(out Vector3 targetPos);

                PickSpellDelegate();
                // With a moving silence VFX sequence active, the card stays visible but shrunk to
                // 0.3 scale. Otherwise it turns fully transparent while aiming.
                if (m_MovingSilenceVfxSeq != null)
                {
                    CardComponents.MainPanel.GetComponent<CanvasGroup>().alpha = 1;
                    CardComponents.MainPanel.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                }
                else
                {
                    CardComponents.MainPanel.GetComponent<CanvasGroup>().alpha = 0;
                }
                CardComponents.MainPanel.transform.position = eventData.position;
                SpellTargetingDelegate(targetPos, validTarget);

                // m_InSlowMo makes the time-scale change, the 1.3-second audio transition and the
                // desaturation happen once per drag rather than on every frame.
                if (m_InSlowMo == false)
                {
                    m_InSlowMo = true;
                    Time.timeScale = m_GameParameters.BATTLE_SLOWMO_VALUE;
                    MyTools_GenericSingleton<TG_AudioManager>.Instance.BattleSloMoSnapshot.TransitionTo(1.3f);
                    MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(-50);
                    if (chromaManager != null)
                    {
                        chromaManager.AimSpellChroma();
                    }
                }
            }
            else
            {
                // Moving back inside the activation distance shows the card at 0.5 scale and
                // unpicks the spell. Slow motion is not left here; it lasts until release.
                CardComponents.MainPanel.GetComponent<CanvasGroup>().alpha = 1;
                CardComponents.MainPanel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                UnpickSpellDelegate();
                CardComponents.MainPanel.SetActive(true);
            }

            // Camera mouse control stays off for the whole drag and is restored in OnPointerUp.
            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(false);
        }
    }
    #endregion

    #region Update functions
    protected override void Update()
    {
        base.Update();
    }
    #endregion

    #region Controller functions
    /// <summary>
    /// Controller counterpart of OnDrag, with the same tween handling and slow-motion entry.
    /// </summary>
    public override void DragUpdateFunction()
    {
        if (Interactable)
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

            TG_ChromaManagerInGame chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerInGame;

            CardCavas.sortingOrder = SelectedSortingOrder;
            // In the first mode the card moves 25 units per unit of axis input on each call. For
            // example, a Horizontal value of 0.4 moves it 10 units right.
            if (useDragCard)
            {
                float speed = 25f;
                float translationY = Input.GetAxis("Vertical") * speed;
                float translationX = Input.GetAxis("Horizontal") * speed;

                translateDirection = new Vector3(translationX, translationY, 0);
                CardComponents.MainPanel.transform.Translate(translateDirection);
            }
            else
            {
                // In the other mode the card is pinned to the screen center point and camera
                // control is enabled, so aiming is done by moving the camera.
                if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
                {
                    //Allow camera control
                    MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.enableCameraControl = true;
                }
                CardComponents.MainPanel.transform.position = MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.SCREEN_CENTER_POINT;
            }

            List < RaycastResult > results = new List<RaycastResult>();
            if (Vector3.Distance(CardComponents.MainPanel.transform.localPosition, DefCardPosition) >= MinPosYDistToActivate
                && results.Count == 0)
            {
                // Passes the card's own position explicitly instead of relying on a pointer event.
                var validTarget = MyTools_GenericSingleton<TG_SpellManager>.Instance.IsOnCorrectTargetArea(out Vector3 targetPos, CardComponents.MainPanel.transform.position, true);

                PickSpellDelegate();
                // Unlike the mouse path, which only zeroes the alpha, the controller path
                // deactivates the panel entirely while aiming.
                CardComponents.MainPanel.SetActive(false);
                SpellTargetingDelegate(targetPos, validTarget);

                if (m_InSlowMo == false)
                {
                    m_InSlowMo = true;
                    Time.timeScale = m_GameParameters.BATTLE_SLOWMO_VALUE;
                    MyTools_GenericSingleton<TG_AudioManager>.Instance.BattleSloMoSnapshot.TransitionTo(1.3f);
                    MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(-50);
                    if (chromaManager != null)
                    {
                        chromaManager.AimSpellChroma();
                    }
                }
            }
            else
            {
                CardComponents.MainPanel.SetActive(true);
            }

            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(false);
        }
    }

    /// <summary>
    /// Controller release. cancelCardUsage forces the reset path, and there is no UI-overlap check.
    /// It also clears controllerDragging and returns the input manager to NORMAL_IN_GAME.
    /// </summary>
    public override void StopCardDragController(bool cancelCardUsage)
    {
        if (Interactable)
        {
            if (m_InSlowMo)
            {
                Time.timeScale = 1;
                MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0.3f);
                MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(0);
                m_InSlowMo = false;
            }

            TG_ChromaManagerInGame chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerInGame;

            //Check for distance
            float dist = Vector3.Distance(CardComponents.MainPanel.transform.localPosition, DefCardPosition);
            Vector3 targetPos;
            bool validTarget = MyTools_GenericSingleton<TG_SpellManager>.Instance.IsOnCorrectTargetArea(
                    out targetPos, CardComponents.MainPanel.transform.position, true);
            if (dist >= MinPosYDistToActivate && validTarget && !cancelCardUsage)
            {
                StartCoroutine(DoPlayCard(targetPos));
                if (chromaManager != null)
                {
                    chromaManager.PlaySpellCardEvent();
                }
            }
            else
            {
                ResetCardState();
                CardComponents.MainPanel.SetActive(true);
                UnpickSpellDelegate();
                if (chromaManager != null)
                {
                    chromaManager.NormalChroma();
                }
            }

            controllerDragging = false;
            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(true);
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.NORMAL_IN_GAME);
            MyTools_GenericSingleton<TG_SpellManager>.Instance.DeactivateBuildingsBarrier();
            MyTools_GenericSingleton<TG_SpellManager>.Instance.ClearGridMarker();
        }
    }
    #endregion

    #region Silence
    /// <summary>
    /// The completion callback handed to the base does work only when silencing a card that is in
    /// slow motion. It then cancels the aim exactly as a failed release does: restore time, reset
    /// the card, unpick the spell, reset chroma, clear the markers and give back camera control.
    /// </summary>
    public override void SetSilence(bool isSilence, Vector3? silenceSource, Action onComplete = null)
    {
        onComplete = () =>
        {
            if (isSilence)
            {
                if (m_InSlowMo)
                {
                    Time.timeScale = 1;
                    MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0.3f);
                    MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(0);
                    m_InSlowMo = false;
                    ResetCardState();
                    CardComponents.MainPanel.SetActive(true);
                    UnpickSpellDelegate();

                    TG_ChromaManagerInGame chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerInGame;
                    if (chromaManager != null)
                    {
                        chromaManager.NormalChroma();
                    }

                    MyTools_GenericSingleton<TG_SpellManager>.Instance.DeactivateBuildingsBarrier();
                    MyTools_GenericSingleton<TG_SpellManager>.Instance.ClearGridMarker();
                    MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(true);
                }

                return;
            }
        };
        base.SetSilence(isSilence, silenceSource, onComplete);
    }
    #endregion

    #region Utillity 
    /// <summary>
    /// Raycasts all UI under the pointer and ignores hits on this card's own panel and on objects
    /// tagged Signpost_Base. It returns true if any other hit remains. For example, hits [panel,
    /// button] give true, and [panel] alone gives false.
    /// </summary>
    private bool IsOnTopOfUI(PointerEventData eventData)
    {
        List <RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        // Iterating backward keeps RemoveAt from shifting unvisited entries and skipping them.
        for (int i = results.Count - 1; i >= 0; i--)
        {   
            if (results[i].gameObject == CardComponents.MainPanel || results[i].gameObject.CompareTag("Signpost_Base"))
            {
                results.RemoveAt(i);   
            }
        }
        
        return (results.Count == 0)? false : true;
    }
    #endregion
}
