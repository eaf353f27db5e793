/*
 * Describes one narrative event and the choices that lead from it, and provides ways to copy and
 * edit that data. Each EventChoice owns a list of TargetEvent outcomes with integer weights.
 * GetRandomOutcomeEventID turns those weights into consecutive ranges and picks one with a seeded
 * draw, so the same seed and list give the same outcome every time. An event may also carry a
 * portrait, an image string, command strings and optional Battle and Shop records. The copy and
 * modify methods build new TargetEvent, Portrait, Battle and Shop objects instead of sharing the
 * source's, so later edits to the source do not reach this event.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_Event
{
    #region Event
    public string event_id;

    /// <summary>
    /// An event can list several biomes. CopyEvent replaces this list with a copy of the source's
    /// list.
    /// </summary>
    public List<TG_Biome.Biome> biome = new List<TG_Biome.Biome>();
    public int tier;

    public TG_TextContent title = new TG_TextContent();
    public TG_TextContent dialog = new TG_TextContent();
    public string eventImageString = "";

    /// <summary>
    /// Null means no portrait. AddPortrait sets it and RemovePortrait clears it.
    /// </summary>
    public Portrait eventPortrait = null;

    public List<string> eventCommands = new List<string>();
    #endregion Event

    #region Choice
    [System.Serializable]
    public class TargetEvent
    {
        public string targetEventId;
        /// <summary>
        /// Weight of this outcome, relative to the other targets of the same choice. It sets the
        /// width of this target's slice in GetRandomOutcomeEventID.
        /// </summary>
        public int chance;
    }

    [System.Serializable]
    public class EventChoice
    {
        public string choiceID;

        public List<string> requirementTags = new List<string>();
        public TG_TextContent choiceDialog = new TG_TextContent();
        public List<TargetEvent> targetEvents = new List<TargetEvent>();

        /// <summary>
        /// Pairs an outcome id with its cumulative range while one draw is made.
        /// </summary>
        public struct TG_EventChancesTempContainer
        {
            public string eventId;
            public TG_MinMax minMax;
        }

        /// <summary>
        /// Gets the random event id based on the chance of each event
        /// </summary>
        public string GetRandomOutcomeEventID(int randomSeed)
        {
            // Stays empty when there are no targets or when no range accepts the drawn number.
            string outEventId = "";
            List<TG_EventChancesTempContainer> chancesTempContainers = new List<TG_EventChancesTempContainer>();

            //Get the mix max of all possible events
            int totalChance = 0;
            foreach (TargetEvent targetEvent in targetEvents)
            {
                TG_EventChancesTempContainer tempContainer = new TG_EventChancesTempContainer();
                tempContainer.eventId = targetEvent.targetEventId;
                // Ranges are cumulative: weights 30 and 70 give 0–30 to the first target and
                // 30–100 to the second, for a total of 100. Neighbouring ranges share an endpoint,
                // so which target claims that value depends on CheckIfNumberIsBetweenMinMax and on
                // the loop order below.
                tempContainer.minMax = new TG_MinMax(totalChance, targetEvent.chance + totalChance);
                chancesTempContainers.Add(tempContainer);
                totalChance += targetEvent.chance;
            }

            //Get random chance number
            Random.State prevState = Random.state;
            Random.InitState(randomSeed);
            int minRange = 0;
            // The integer overload of Random.Range excludes its maximum, so with a total of 100
            // the draw falls between 0 and 99.
            int chance = Random.Range(minRange, totalChance);
            Random.state = prevState;

            //Check the random chance with the assigned min max value
            foreach (TG_EventChancesTempContainer chance_Temp in chancesTempContainers)
            {
                bool eventMatched = chance_Temp.minMax.CheckIfNumberIsBetweenMinMax(chance);

                if (eventMatched)
                {
                    outEventId = chance_Temp.eventId;
                    break;
                }
            }

            return outEventId;
        }

        public List<TargetEvent> GetAllOutcomeTargetEventList()
        {
            // Returns the live list, so any change made through it alters this choice.
            return targetEvents;
        }

        public void AddTargetEventBulk(List<TargetEvent> targetEventList)
        {
            // Replaces the list rather than appending to it. It stores new TargetEvent copies, so
            // the caller's objects stay independent of this choice.
            targetEvents = new List<TargetEvent>();
            foreach (TargetEvent targetEventData in targetEventList)
            {
                TargetEvent newTargetEvent = new TargetEvent();
                newTargetEvent.targetEventId = targetEventData.targetEventId;
                newTargetEvent.chance = targetEventData.chance;
                targetEvents.Add(newTargetEvent);
            }
        }

        public void AddTargetEvent(TargetEvent targetEvent)
        {
            targetEvents.Add(targetEvent);
        }

        public void RemoveTargetEvent(TargetEvent targetEvent)
        {
            targetEvents.Remove(targetEvent);
        }

        public void AddRequirementTagsBulk(List<string> requirementTagList)
        {
            // Copies the list, so the caller can reuse or change its own list afterwards.
            requirementTags = new List<string>(requirementTagList);
        }

        /// <summary>
        /// Takes over another choice's id, tags, dialog text and translation settings, and copies
        /// of its targets.
        /// </summary>
        public void ModifyEventChoice(EventChoice modifiedEventChoice)
        {
            this.choiceID = modifiedEventChoice.choiceID;
            AddRequirementTagsBulk(modifiedEventChoice.requirementTags);
            choiceDialog.AddContentBulk(modifiedEventChoice.choiceDialog.m_ContentTextList);
            choiceDialog.ChangeTranslationType(modifiedEventChoice.choiceDialog.m_TranslationType);
            choiceDialog.ChangeTranslationKey(modifiedEventChoice.choiceDialog.m_TranslationKey);

            // AddTargetEventBulk copies these again when it replaces the target list.
            List<TargetEvent> newTargetEvents = new List<TargetEvent>();
            for (int i = 0; i < modifiedEventChoice.targetEvents.Count; i++)
            {
                TargetEvent newTargetEvent = new TargetEvent();
                newTargetEvent.targetEventId = modifiedEventChoice.targetEvents[i].targetEventId;
                newTargetEvent.chance = modifiedEventChoice.targetEvents[i].chance;
                newTargetEvents.Add(newTargetEvent);
            }
            AddTargetEventBulk(newTargetEvents);
        }
    }
    #endregion Choice

    #region Event Battle
    /// <summary>
    /// Holds three ids, all set in the constructor. ModifyEventBattle and CopyEvent store copies of
    /// it, never the caller's instance.
    /// </summary>
    public class Battle
    {
        public string _battleID = "";
        public string _winID = "";
        public string _loseID = "";

        public Battle(string battleID, string winID, string loseID)
        {
            _battleID = battleID;
            _winID = winID;
            _loseID = loseID;
        }
    }
    #endregion //Event Battle

    #region Event Boss
    /// <summary>
    /// Pairs a boss data asset with two ids. The event class itself has no field of this type.
    /// </summary>
    public class Boss
    {
        public TG_SO_Boss _bossData;
        public string _winID = "";
        public string _loseID = "";

        public Boss(TG_SO_Boss bossData, string winID, string loseID)
        {
            _bossData = bossData;
            _winID = winID;
            _loseID = loseID;
        }
    }
    #endregion //Event Boss

    #region Event Shop
    /// <summary>
    /// Holds two ids set in the constructor. ModifyEventShop and CopyEvent store copies of it.
    /// </summary>
    public class Shop
    {
        public string _buyID = "";
        public string _noBuyID = "";

        public Shop(string buyID, string noBuyID)
        {
            _buyID = buyID;
            _noBuyID = noBuyID;
        }
    }
    #endregion //Event Shop

    public Battle battle;
    public Shop shop;

    public enum PortraitType
    {
        STATIC,
        ANIM
    }

    [System.Serializable]
    public class Portrait
    {
        public string portraitID;
        public PortraitType portraitType;

        public Portrait(string newPortraitID, PortraitType newPortraitType)
        {
            portraitID = newPortraitID;
            portraitType = newPortraitType;
        }
    }

    /// <summary>
    /// Copies every field of another event except event_id, which this event keeps. Copied choices
    /// are appended to the choices already here and are renamed from this event's id: with event_id
    /// "cave", the second copied choice becomes "cave_choice_2". When the source has no portrait,
    /// battle or shop, the value already held here stays in place.
    /// </summary>
    public void CopyEvent(TG_Event targetEvent)
    {
        tier = targetEvent.tier;
        biome = new List<TG_Biome.Biome>(targetEvent.biome);
        title.AddContentBulk(targetEvent.title.m_ContentTextList);
        // Only the translation key is carried over for the title and the dialog, not the
        // translation type.
        title.m_TranslationKey = targetEvent.title.m_TranslationKey;
        dialog.AddContentBulk(targetEvent.dialog.m_ContentTextList);
        dialog.m_TranslationKey = targetEvent.dialog.m_TranslationKey;
        eventImageString = targetEvent.eventImageString;

        if (targetEvent.eventPortrait != null)
        {
            eventPortrait = new Portrait(targetEvent.eventPortrait.portraitID, targetEvent.eventPortrait.portraitType);
        }

        eventCommands = new List<string>(targetEvent.eventCommands);

        for (int i = 0; i < targetEvent.eventChoices.Count; i++)
        {
            EventChoice targetChoice = targetEvent.eventChoices[i];

            // Tags and target events end up as copies, so later edits to the source event do not
            // touch these choices.
            AddEventChoice(event_id + "_choice_" + (i + 1), new List<string>(targetChoice.requirementTags), targetChoice.choiceDialog.m_ContentTextList, targetChoice.targetEvents,
            targetChoice.choiceDialog.m_TranslationType, targetChoice.choiceDialog.m_TranslationKey);
        }

        if (targetEvent.battle != null)
        {
            battle = new Battle(targetEvent.battle._battleID, targetEvent.battle._winID, targetEvent.battle._loseID);
        }
        if (targetEvent.shop != null)
        {
            shop = new Shop(targetEvent.shop._buyID, targetEvent.shop._noBuyID);
        }
    }

    /// <summary>
    /// Ordered list. CopyEvent numbers the ids of new choices by position, starting at 1.
    /// </summary>
    public List<EventChoice> eventChoices = new List<EventChoice>();

    /// <summary>
    /// Builds a new choice from its parts and appends it. It does not check for an existing choice
    /// with the same id.
    /// </summary>
    public void AddEventChoice(string newChoiceID, List<string> choiceRequirement, List<TG_TextContent.ContentText> choiceDialogTextList, List<TargetEvent> targetEventList,
        string translationType, string translationKey)
    {
        EventChoice newEventChoice = new EventChoice();
        newEventChoice.choiceID = newChoiceID;
        newEventChoice.AddRequirementTagsBulk(choiceRequirement);
        newEventChoice.choiceDialog.AddContentBulk(choiceDialogTextList);
        newEventChoice.choiceDialog.ChangeTranslationType(translationType);
        newEventChoice.choiceDialog.ChangeTranslationKey(translationKey);
        newEventChoice.AddTargetEventBulk(targetEventList);
        eventChoices.Add(newEventChoice);
    }

    /// <summary>
    /// Replaces every choice whose id matches, not only the first, with a new copy of
    /// modifiedEventChoice. The copy takes the modified choice's own id, so the stored id can
    /// change. Nothing happens if no id matches.
    /// </summary>
    public void ModifyEventChoiceAtID(string eventChoiceID, EventChoice modifiedEventChoice)
    {
        for (int i = 0; i < eventChoices.Count; i++)
        {
            if (eventChoices[i].choiceID == eventChoiceID)
            {
                EventChoice newEventChoice = new EventChoice();
                newEventChoice.choiceID = modifiedEventChoice.choiceID;
                newEventChoice.AddRequirementTagsBulk(modifiedEventChoice.requirementTags);
                newEventChoice.choiceDialog.AddContentBulk(modifiedEventChoice.choiceDialog.m_ContentTextList);
                newEventChoice.choiceDialog.ChangeTranslationType(modifiedEventChoice.choiceDialog.m_TranslationType);
                newEventChoice.choiceDialog.ChangeTranslationKey(modifiedEventChoice.choiceDialog.m_TranslationKey);

                List<TargetEvent> newTargetEvents = new List<TargetEvent>();
                for (int j = 0; j < modifiedEventChoice.targetEvents.Count; j++)
                {
                    TargetEvent newTargetEvent = new TargetEvent();
                    newTargetEvent.targetEventId = modifiedEventChoice.targetEvents[j].targetEventId;
                    newTargetEvent.chance = modifiedEventChoice.targetEvents[j].chance;
                    newTargetEvents.Add(newTargetEvent);
                }
                newEventChoice.AddTargetEventBulk(newTargetEvents);

                eventChoices[i] = newEventChoice;
            }
        }
    }

    public void ModifyEventChoices(List<EventChoice> newEventChoices)
    {
        // Clears the list first, then rebuilds each entry through AddEventChoice, so the stored
        // choices are copies of the given ones.
        eventChoices.Clear();
        foreach (EventChoice eventChoiceData in newEventChoices)
        {
            AddEventChoice(eventChoiceData.choiceID, eventChoiceData.requirementTags, eventChoiceData.choiceDialog.m_ContentTextList, eventChoiceData.targetEvents,
            eventChoiceData.choiceDialog.m_TranslationType, eventChoiceData.choiceDialog.m_TranslationKey);
        }
    }

    public void ModifyEventBattle(Battle eventBattle)
    {
        // Passing null removes the battle. Any other value is stored as a copy.
        if (eventBattle == null)
        {
            battle = null;
            return;
        }

        battle = new Battle(eventBattle._battleID, eventBattle._winID, eventBattle._loseID);
    }

    public void ModifyEventShop(Shop eventShop)
    {
        // Passing null removes the shop. Any other value is stored as a copy.
        if (eventShop == null)
        {
            shop = null;
            return;
        }

        shop = new Shop(eventShop._buyID, eventShop._noBuyID);
    }

    public void AddPortrait(string newPortraitID, PortraitType newPortraitType)
    {
        eventPortrait = new Portrait(newPortraitID, newPortraitType);
    }
    public void RemovePortrait()
    {
        eventPortrait = null;
    }

    public void AddEventImage(string newEventImageID)
    {
        eventImageString = newEventImageID;
    }
    public void RemoveEventImage()
    {
        eventImageString = "";
    }

    public void ChangeCommands(List<string> commands)
    {
        // Keeps the caller's list itself rather than a copy, so later changes to that list show up
        // in this event.
        eventCommands = commands;
    }

    public void ChangeEventChoiceRequirements(string eventChoiceID, List<string> requirements)
    {
        // Only the first choice with a matching id is updated.
        foreach (EventChoice eventCHoice in eventChoices)
        {
            if (eventCHoice.choiceID == eventChoiceID)
            {
                eventCHoice.AddRequirementTagsBulk(requirements);
                return;
            }
        }
    }

    public void ChangeChoiceID( string oldChoiceID, string newChoiceID)
    {
        foreach(EventChoice eventCHoice in eventChoices)
        {
            if (eventCHoice.choiceID == oldChoiceID)
            {
                eventCHoice.choiceID = newChoiceID;
                // Also sets the dialog's translation key to the new id, so the key tracks the
                // choice id.
                eventCHoice.choiceDialog.ChangeTranslationKey(newChoiceID); 
                return;
            }
        }
    }

    public void ChangeTargetEventID(string oldTargetEventID, string newTargetEventID)
    {
        foreach (EventChoice eventCHoice in eventChoices)
        {
            // Renames every matching reference across all choices, not just the first one found.
            foreach (TargetEvent targetEvent in eventCHoice.targetEvents)
            {
                if (targetEvent.targetEventId == oldTargetEventID)
                {
                    targetEvent.targetEventId = newTargetEventID;
                }
            }
        }
    }
}
