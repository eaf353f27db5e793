/*
 * Defines commander configuration assets. TG_CommanderVisual describes one skin's IDs, source type
 * and sprites. TG_SO_CommanderData holds identity, starting stats, mana generation values, hand
 * size, behavior assets and level-tagged lists of decks, relics and draft unlocks. Its list
 * getters either copy a whole list or filter it by exact level, and IsUnlocked checks the
 * unlocking requirements in order.
 */
using Sirenix.OdinInspector;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_CommanderVisual {
    //ID
    public string skinDataID;

    //TRANSLATION
    public string skinTranslationID;

    //VERIFICATION INFO
    public SkinType skinType;

    /// <summary>
    /// Odin's ShowIf shows this field in the inspector only when skinType is DLC; the value is
    /// still serialized for the other types.
    /// </summary>
    [ShowIf("skinType", SkinType.DLC)]
    public uint dlcAppID;

    //VISUAL
    [Space(5)]
    [Header("Visual")]
    public Sprite commanderCardIcon;
    public Sprite commanderPortrait;
    public Sprite commanderHeadIcon;
    public SkeletonDataAsset commanderSkeletonDataAsset;

    /// <summary>
    /// Unity stores enum fields by their integer value, so these numbers must stay fixed for
    /// existing assets to load the same skin type.
    /// </summary>
    public enum SkinType {
        BASE = 0, DLC = 1, UNLOCKABLE = 2, MOD = 3
    }
}

[CreateAssetMenu(fileName = "TG_SO_CommanderData", menuName = "Data/Commander/Container")]
public class TG_SO_CommanderData : ScriptableObject {

    public bool isPlayable;

    [Header("Identifier")]
    public string commanderID;
    public string commanderName;

    [Header("Behavior")]
    [SerializeField]
    private TG_SO_MulliganParameter m_MulliganParameter;

    [SerializeField]
    private TG_SO_DrawBehavior m_DrawBehavior;

    /// <summary>
    /// Field initializers only seed newly created assets; existing assets keep the values already
    /// serialized in them.
    /// </summary>
    [Header("Starting Stats")]
    //Stats
    [SerializeField]
    private int m_StartingHealth = 2000;
    [SerializeField]
    private int m_StartingSouls = 100;

    //Mana
    [Header("Mana Stats")]
    [SerializeField]
    private int m_StartingMana;

    [SerializeField]
    private float m_BaseManaGenerationRate;
    [SerializeField]
    private int m_BaseManaPerGeneration;

    [SerializeField]
    private float m_VillageManaGenerationRate;
    [SerializeField]
    private int m_VillageManaPerGeneration;

    [Header("Decks")]
    [SerializeField]
    private int m_CardHandSize;

    /// <summary>
    /// Several entries may share a level, and GetCommanderDecksAtLevel returns all of them.
    /// </summary>
    public List<CommanderDeck> commanderDeckList;

    [Header("Relics")]
    public List<CommanderRelic> commanderRelicList;

    [Header("Draft List")]
    public List<CommanderUnlockableDraft> commanderDraftList;

    [Header("Unlocking")]
    public List<TG_SO_GlobalDataRequirement> unlockingRequirements;

    /// <summary>
    /// Private setters mean these values come only from the serialized data on the asset.
    /// </summary>
    public TG_SO_MulliganParameter MulliganParameter { get => m_MulliganParameter; private set => m_MulliganParameter = value; }
    public TG_SO_DrawBehavior DrawBehavior { get => m_DrawBehavior; private set => m_DrawBehavior = value; }
    public int CardHandSize { get => m_CardHandSize; private set => m_CardHandSize = value; }
    public int StartingHealth { get => m_StartingHealth; private set => m_StartingHealth = value; }
    public int StartingSouls { get => m_StartingSouls; private set => m_StartingSouls = value; }
    public int StartingMana { get => m_StartingMana; private set => m_StartingMana = value; }
    public float BaseManaGenerationRate { get => m_BaseManaGenerationRate; private set => m_BaseManaGenerationRate = value; }
    public int BaseManaPerGeneration { get => m_BaseManaPerGeneration; private set => m_BaseManaPerGeneration = value; }
    public float VillageManaGenerationRate { get => m_VillageManaGenerationRate; private set => m_VillageManaGenerationRate = value; }
    public int VillageManaPerGeneration { get => m_VillageManaPerGeneration; private set => m_VillageManaPerGeneration = value; }

    [System.Serializable]
    public class CommanderDeck {
        public int level;
        public TG_SO_DeckData deck;
    }

    [System.Serializable]
    public class CommanderRelic {
        public int level;
        public TG_SO_RelicData relicData;
    }

    [System.Serializable]
    public class CommanderUnlockableDraft {
        public int level;
        public List<TG_SO_CardData> cardDataList;
        public List<TG_SO_RelicData> relicDataList;
    }

    /// <summary>
    /// Copy of the list only: callers can change the list freely, but its CommanderDeck entries are
    /// the same objects held by the asset.
    /// </summary>
    public List<CommanderDeck> GetCommanderDeckList() {
        return new List<CommanderDeck>(commanderDeckList);
    }

    /// <summary>
    /// Exact-match filter in list order; a level with no entries yields an empty list rather than
    /// null.
    /// </summary>
    public List<CommanderDeck> GetCommanderDecksAtLevel(int level) {
        List<CommanderDeck> commanderDecks = new List<CommanderDeck>();
        for(int i = 0; i < commanderDeckList.Count; i++) {
            if(commanderDeckList[i].level == level) {
                commanderDecks.Add(commanderDeckList[i]);
            }
        }
        return commanderDecks;
    }

    public List<CommanderRelic> GetCommanderRelicList() {
        return new List<CommanderRelic>(commanderRelicList);
    }

    /// <summary>
    /// Same exact-level filter as GetCommanderDecksAtLevel, applied to the relic entries.
    /// </summary>
    public List<CommanderRelic> GetCommanderRelicsAtLevel(int level) {
        List<CommanderRelic> commanderRelics = new List<CommanderRelic>();
        for(int i = 0; i < commanderRelicList.Count; i++) {
            if(commanderRelicList[i].level == level) {
                commanderRelics.Add(commanderRelicList[i]);
            }
        }
        return commanderRelics;
    }

    public List<CommanderUnlockableDraft> GetCommanderUnlockableDraftList() {
        return new List<CommanderUnlockableDraft>(commanderDraftList);
    }

    /// <summary>
    /// Same exact-level filter, applied to the draft entries; each entry can unlock both cards and
    /// relics.
    /// </summary>
    public List<CommanderUnlockableDraft> GetCommanderUnlockablesDraftAtLevel(int level) {
        List<CommanderUnlockableDraft> commanderDrafts = new List<CommanderUnlockableDraft>();
        for(int i = 0; i < commanderDraftList.Count; i++) {
            if(commanderDraftList[i].level == level) {
                commanderDrafts.Add(commanderDraftList[i]);
            }
        }
        return commanderDrafts;
    }

    /// <summary>
    /// Returns true when the requirement list is null or empty. Otherwise it stops at the first
    /// requirement whose CheckRequirement returns false, so later requirements are not evaluated.
    /// </summary>
    public bool IsUnlocked() {
        if(unlockingRequirements == null || unlockingRequirements.Count == 0) {
            return true;
        }

        bool canBeUnlocked = true;
        //SEE IF CAN BE UNLOCKED
        foreach(TG_SO_GlobalDataRequirement requirement in unlockingRequirements) {
            if(requirement.CheckRequirement()) {
                //DOES PASS REQUIREMENT
            } else {
                canBeUnlocked = false;
                break;
            }
        }

        return canBeUnlocked;
    }
}
