/*
 * Shows a utility card. It fills the card with its localized name, its description and a bold
 * discard keyword, and picks a frame by card level. Releasing or ending a drag far enough above
 * the resting position fires a Chroma utility event. Hover and select open the utility tooltip.
 * When the card is silenced, it installs a callback that leaves slow motion and restores the card.
 */
using System;
using Rensarex.FFT.IsometricCamera;
using UnityEngine;
using UnityEngine.EventSystems;

public class TG_UtilityCardUI : TG_BattleCardUI
{
    public override void DisplayDataOnCard(TG_BattleCard battleCard)
    {
        // The current panel position is stored before the new data replaces the old.
        m_LastVisualPos = CardComponents.MainPanel.transform.position;
        m_CardData = battleCard.CardData;
        // The cast assumes the card data is utility data; any other type throws
        // InvalidCastException.
        TG_SO_UtilityCardData cardData = (TG_SO_UtilityCardData)m_CardData;

        string newUName = TG_Localizer.GetUtilityName(cardData.CardID);
        // The stored CardName is used only when the localizer returns null, not when it returns an
        // empty string.
        CardComponents.NameText.text = newUName ?? cardData.CardName;
        
        string newUDesc = TG_Localizer.GetUtilityDescription(cardData.CardID);
        CardComponents.DescText.text = newUDesc;

        string discardEffectKeyword = "";
        if (cardData.DiscardBehavior != null)
        {
            discardEffectKeyword = "<b>" +  TG_Localizer.GetCardEffectTooltipName(cardData.DiscardBehavior.LocalizationID) + "</b>";
        }
        // The ". " separator is added only when both parts have text. For example, "Heal 5" plus
        // "<b>Burn</b>" gives "Heal 5. <b>Burn</b>".
        if (discardEffectKeyword != "" && discardEffectKeyword != null && newUDesc != "" && newUDesc != null)
        {
            CardComponents.DescText.text += ". ";
        }
        
        CardComponents.DescText.text += discardEffectKeyword;

        ((UnityEngine.UI.Image)CardComponents.CardIcon).sprite = cardData.CardIcon;

        // Sorting order, layout membership and panel visibility are reset, because a reused card
        // may have been lifted or hidden.
        CardCavas.sortingOrder = DefaultSortingOrder;
        LayoutElement.ignoreLayout = false;                                                     // Reposition the card if it's in humdrum
        CardComponents.MainPanel.SetActive(true);

        // Level 1's CardFrame is 1 and Level's CardFrame is 2
        if (cardData.CardLevel > 1) CardComponents.CardFrame.sprite = CardSprites.LeveledUpFrame;
        else CardComponents.CardFrame.sprite = CardSprites.NotLeveledUpFrame;
    }

    /// <summary>
    /// Rebuilds the name with the same fallback as DisplayDataOnCard. It does nothing when no card
    /// data is assigned.
    /// </summary>
    public override void UpdateCardName()
    {
        if (m_CardData)
        {
            TG_SO_UtilityCardData cardData = (TG_SO_UtilityCardData)m_CardData;
            string newUName = TG_Localizer.GetUtilityName(cardData.CardID);
            CardComponents.NameText.text = newUName ?? cardData.CardName;
        }
    }
    
    /// <summary>
    /// Repeats the description-building steps of DisplayDataOnCard, so a change to the format must
    /// be made in both places.
    /// </summary>
    public override void UpdateCardDesc()
    {
        if (m_CardData) {
            TG_SO_UtilityCardData cardData = (TG_SO_UtilityCardData)m_CardData;

            string newUDesc = TG_Localizer.GetUtilityDescription(cardData.CardID);
            CardComponents.DescText.text = newUDesc;

            string discardEffectKeyword = "";
            if (cardData.DiscardBehavior != null)
            {
                discardEffectKeyword = "<b>" +  TG_Localizer.GetCardEffectTooltipName(cardData.DiscardBehavior.LocalizationID) + "</b>";
            }
            if (discardEffectKeyword != "" && discardEffectKeyword != null && newUDesc != "" && newUDesc != null)
            {
                CardComponents.DescText.text += ". ";
            }
            
            CardComponents.DescText.text += discardEffectKeyword;
        }
    }

    /// <summary>
    /// This functions activates some effect for the player. Plays the utility card effect.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        // The card activates when the panel has risen at least MinPosYDistToActivate above its
        // default local Y. With a default of 0 and a threshold of 150, releasing it at 160
        // activates it.
        if (CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y >= MinPosYDistToActivate)
        {
            // The as cast yields null when the Chroma instance is not the in-game kind, and the
            // event is then skipped.
            TG_ChromaManagerInGame tempChromaManager = TG_ChromaManager.Instance as TG_ChromaManagerInGame;
            // Chromaと同期
            if (tempChromaManager != null) tempChromaManager.PlayUtilityCardEvent();
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (m_CardData)
        {
            TG_SO_UtilityCardData cardData = (TG_SO_UtilityCardData)m_CardData;
            TG_TooltipManager.Instance.ShowTooltipUtility(cardData, false, false, true);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        if (m_CardData)
        {
            TG_SO_UtilityCardData cardData = (TG_SO_UtilityCardData)m_CardData;
            TG_TooltipManager.Instance.ShowTooltipUtility(cardData, false, false, true);
        }
    }

    /// <summary>
    /// This function ends the grab mode and play the use card event
    /// </summary>
    /// <param name="cancelCardUsage"></param>
    public override void StopCardDragController(bool cancelCardUsage)
    {
        base.StopCardDragController(cancelCardUsage);

        // The same height threshold applies, but a cancelled drag never fires the event.
        if (CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y >= MinPosYDistToActivate && !cancelCardUsage)
        {
            TG_ChromaManagerInGame tempChromaManager = TG_ChromaManager.Instance as TG_ChromaManagerInGame;
            // Chromaと同期
            if (tempChromaManager != null) tempChromaManager.PlayUtilityCardEvent();
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void DragUpdateFunction()
    {
        base.DragUpdateFunction();
    }
    
    public override void SetSilence(bool isSilence, Vector3? silenceSource, Action onComplete = null)
    {
        // Any onComplete passed by the caller is replaced by this callback.
        onComplete = () =>
        {
            // It acts only when the card is being silenced while in slow motion. It restores
            // normal time, the battle audio snapshot over 0.3 seconds and camera saturation, then
            // resets and shows the card and re-enables mouse camera control.
            if (isSilence && m_InSlowMo)
            {
                Time.timeScale = 1f;
                TG_AudioManager.Instance.InBattleSnapshot.TransitionTo(0.3f);
                TG_IsometricCamera.Instance.AdjustSaturation(0);
                // Clearing the flag keeps a repeated callback from restoring things twice.
                m_InSlowMo = false;
                ResetCardState();
                CardComponents.MainPanel.SetActive(true);
                TG_IsometricCameraController.Instance.SetMouseControl(true);
            }
        }; 
        base.SetSilence(isSilence, silenceSource, onComplete);
    }
}
