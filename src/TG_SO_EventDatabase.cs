/*
 * Holds, as a Unity asset, every event passage and the lists of event IDs that start each kind of
 * event. Story and boss IDs sit in flat lists. Battle, random and shop IDs are grouped per biome,
 * and campfire IDs per campfire activity. The grouped adds and per-group getters only find
 * something after InitBiomes and InitCampfireEvents have created the groups. AddEventIDToEventType
 * and RemoveEventIDFromEventTypeList route a TG_EventType to the matching list, and
 * GetEventTypesFromEventTitle maps the other way.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// This class is both scriptable object data and a container class for Event related classes.
/// </summary>
[CreateAssetMenu(fileName = "EventDatabase", menuName = "Database/EventDatabase")]
public class TG_SO_EventDatabase : ScriptableObject
{
    //campfire event only
    public List<CampfireEventStarterPassagesGroup> campfireEventStarterPassagesGroupList
        = new List<CampfireEventStarterPassagesGroup>();

    /// <summary>
    /// Each value has a matching CAMPFIRE_ case in TG_EventType, and GetEventTypesFromEventTitle,
    /// RemoveEventIDFromEventTypeList and AddEventIDToEventType map between them by hand. A new
    /// value therefore needs a branch in all three, or its IDs are neither reported, removed nor
    /// added through those methods.
    /// </summary>
    public enum CampfireEventType
    {
        REST,
        TRAIN,
        STUDY,
        GATHER,
        SCAVENGE
    }
    //campfire event only

    [Serializable]
    public class CampfireEventStarterPassagesGroup
    {
        public CampfireEventStarterPassagesGroup(CampfireEventType campfireEventType)
        {
            _campfireEventType = campfireEventType;
        }

        /// <summary>
        /// The activity this group's IDs belong to; InitCampfireEvents creates one group per value.
        /// </summary>
        public CampfireEventType _campfireEventType;

        /// <summary>
        /// May hold the same ID more than once, because AddCampfirePassage logs a conflict but
        /// still appends.
        /// </summary>
        public List<string> _passagesIDList = new List<string>();
    }

    /// <summary>
    /// Flat list of story starter IDs; AddStoryEventStarterID keeps each ID in it once.
    /// </summary>
    public List<string> storyEventStarterPassagesID = new List<string>();

    /// <summary>
    /// Boss starter IDs, kept free of repeats by AddBossEventStarterID; GetAllBossEventPassagesID
    /// hands out a copy of it.
    /// </summary>
    public List<string> bossEventStarterPassagesID = new List<string>();

    [Serializable]
    public class EventStarterPassagesGroup
    {
        public EventStarterPassagesGroup(TG_Biome.Biome biome)
        {
            _biome = biome;
        }

        /// <summary>
        /// Biome key of the group; InitBiomes makes one group per enum value in each of the three
        /// grouped lists, and every lookup by biome takes the first group with this key.
        /// </summary>
        public TG_Biome.Biome _biome;

        /// <summary>
        /// An ID can sit in several biome groups at once; the GetAll methods merge them back into
        /// one list with each ID once.
        /// </summary>
        public List<string> _passagesIDList = new List<string>();

    }

    public List<EventStarterPassagesGroup> battleEventStarterPassagesGroupList =
        new List<EventStarterPassagesGroup>();

    public List<EventStarterPassagesGroup> randomEventStarterPassagesGroupList =
        new List<EventStarterPassagesGroup>();
    
    public List<EventStarterPassagesGroup> shopEventStarterPassagesGroupList =
        new List<EventStarterPassagesGroup>();

    /// <summary>
    /// The starter lists hold IDs only; GetEventWithIDFromPool_All resolves an ID to its passage in
    /// this list by event_id.
    /// </summary>
    public List<TG_Event> allEventPassages = new List<TG_Event>();
    /// <summary>
    /// Empties every list, including the biome and campfire groups themselves, so InitBiomes and
    /// InitCampfireEvents must run again before grouped IDs can be added.
    /// </summary>
    public void ClearDatabase()
    {
        storyEventStarterPassagesID.Clear();
        bossEventStarterPassagesID.Clear();
        randomEventStarterPassagesGroupList.Clear();
        battleEventStarterPassagesGroupList.Clear();
        campfireEventStarterPassagesGroupList.Clear();
        shopEventStarterPassagesGroupList.Clear();
        allEventPassages.Clear();

    }
    /// <summary>
    /// Appends one group per TG_Biome.Biome value to the battle, random and shop lists without
    /// clearing them first, so a second call without ClearDatabase adds a second set of groups.
    /// </summary>
    public void InitBiomes()
    {
        var tempBiomes = (TG_Biome.Biome[])Enum.GetValues(typeof(TG_Biome.Biome));

        foreach (var biome in tempBiomes)
        {
            battleEventStarterPassagesGroupList.Add(new EventStarterPassagesGroup(biome));
            randomEventStarterPassagesGroupList.Add(new EventStarterPassagesGroup(biome));
            shopEventStarterPassagesGroupList.Add(new EventStarterPassagesGroup(biome));
        }
    }

    /// <summary>
    /// Appends one group per CampfireEventType value in enum declaration order; like InitBiomes, it
    /// does not clear the list first.
    /// </summary>
    public void InitCampfireEvents()
    {
        var campfireEventTypes = (CampfireEventType[]) Enum.GetValues(typeof(CampfireEventType));

        foreach (var type in campfireEventTypes)
        {
            campfireEventStarterPassagesGroupList.Add(new CampfireEventStarterPassagesGroup(type));
        }
    }

    /// <summary>
    /// Adds eventID to every random group whose biome is listed, or to every group when biomes is
    /// null or empty. An ID already in a group is only logged, and the ID is appended anyway.
    /// Example: a list of two biomes puts the ID in exactly those two groups when there is one
    /// group per biome.
    /// </summary>
    public void AddRandomEventStarterID(string eventID, List<TG_Biome.Biome> biomes)
    {
        foreach (var eventStarterPassagesGroup in randomEventStarterPassagesGroupList)
        {
            // Null or empty means all biomes; the null test comes first so Count is never read on
            // a null list.
            if (biomes == null || biomes.Count == 0 || biomes.Contains(eventStarterPassagesGroup._biome))
            {
                foreach (var id in eventStarterPassagesGroup._passagesIDList)
                {
                    if (id == eventID)
                    {
                        Debug.Log("Conflicting ID in " + eventStarterPassagesGroup._biome.ToString() + " random events!");
                    }
                }
                eventStarterPassagesGroup._passagesIDList.Add(eventID);
            }
        }
    }

    /// <summary>
    /// Same biome rule and duplicate handling as AddRandomEventStarterID, applied to the battle
    /// groups.
    /// </summary>
    public void AddBattleEventStarterID(string eventID, List<TG_Biome.Biome> biomes)
    {
        foreach (var eventStarterPassagesGroup in battleEventStarterPassagesGroupList)
        {
            if (biomes == null || biomes.Count == 0 || biomes.Contains(eventStarterPassagesGroup._biome))
            {
                foreach (var id in eventStarterPassagesGroup._passagesIDList)
                {
                    if (id == eventID)
                    {
                        Debug.Log("Conflicting ID in " + eventStarterPassagesGroup._biome.ToString() + " battle events!");
                    }
                }
                eventStarterPassagesGroup._passagesIDList.Add(eventID);
            }
        }
    }

    /// <summary>
    /// Same biome rule and duplicate handling, applied to the shop groups.
    /// </summary>
    public void AddShopEventStarterID(string eventID, List<TG_Biome.Biome> biomes)
    {
        foreach (var eventStarterPassagesGroup in shopEventStarterPassagesGroupList)
        {
            if (biomes == null || biomes.Count == 0 || biomes.Contains(eventStarterPassagesGroup._biome))
            {
                foreach (var id in eventStarterPassagesGroup._passagesIDList)
                {
                    if (id == eventID)
                    {
                        Debug.Log("Conflicting ID in " + eventStarterPassagesGroup._biome.ToString() + " battle events!");
                    }
                }
                eventStarterPassagesGroup._passagesIDList.Add(eventID);
            }
        }
    }

    /// <summary>
    /// Unlike the grouped adds, an ID already present here is logged and not added, so the story
    /// list holds each ID once.
    /// </summary>
    public void AddStoryEventStarterID(string eventID)
    {
        foreach (var id in storyEventStarterPassagesID)
        {
            if (id == eventID)
            {
                Debug.Log("Conflicting ID in " + "battle" + " events!");
                return;
            }
        }

        storyEventStarterPassagesID.Add(eventID);
    }

    /// <summary>
    /// Same rule as AddStoryEventStarterID: an ID already present is logged and skipped.
    /// </summary>
    public void AddBossEventStarterID(string eventID)
    {
        foreach (var id in bossEventStarterPassagesID)
        {
            if (id == eventID)
            {
                Debug.Log("Conflicting ID in " + "battle" + " events!");
                return;
            }
        }

        bossEventStarterPassagesID.Add(eventID);
    }

    /// <summary>
    /// Inserts or replaces. The first passage with the same event_id is overwritten in place and
    /// keeps its position; otherwise the new passage is appended.
    /// </summary>
    public void AddEventPassage(TG_Event newEventPassage)
    {
        for (int i = 0; i < allEventPassages.Count; i++)
        {
            if (allEventPassages[i].event_id == newEventPassage.event_id)
            {
                allEventPassages[i] = newEventPassage;
                return;
            }
        }

        allEventPassages.Add(newEventPassage);
    }

    /// <summary>
    /// Replaces the first passage with a matching event_id; if none exists nothing happens, whereas
    /// AddEventPassage would append.
    /// </summary>
    public void ModifyEventPassage(TG_Event editedEventPassage)
    {
        for (int i = 0; i < allEventPassages.Count; i++)
        {
            if (allEventPassages[i].event_id == editedEventPassage.event_id)
            {
                allEventPassages[i] = editedEventPassage;
                return;
            }
        }
    }

    //campfire event only
    public void AddCampfirePassage(string eventID, CampfireEventType campfireEventType)
    {
        // Only the first group for the type is used, then the method returns. If
        // InitCampfireEvents has not run, no group matches and the ID is dropped without a
        // message. An ID already in the group is logged but still appended.
        foreach (var campEventGroup in campfireEventStarterPassagesGroupList)
        {
            if (campfireEventType == campEventGroup._campfireEventType)
            {
                foreach (var id in campEventGroup._passagesIDList)
                {
                    if (id == eventID)
                    {
                        Debug.Log("Conflicting ID in " + campEventGroup._campfireEventType.ToString() + " campfire events!");
                    }
                }
                campEventGroup._passagesIDList.Add(eventID);
                return;
            }
        }
    }
    //campfire event only

    public List<string> GetBattleEventPassagesIDForBiome(TG_Biome.Biome biome)
    {
        
        // Returns the group's own list, not a copy, so a caller that changes it changes the asset
        // data; null when no group has the biome.
        foreach (var eventStarterPassagesGroup in battleEventStarterPassagesGroupList)
        {
            if (eventStarterPassagesGroup._biome == biome)
            {
                return eventStarterPassagesGroup._passagesIDList;
            }
        }

        return null;
    }

    public List<string> GetRandomEventPassagesIDForBiome(TG_Biome.Biome biome)
    {
        // Same lookup over the random groups, returning the live list, or null when the biome has
        // no group.
        foreach (var eventStarterPassagesGroup in randomEventStarterPassagesGroupList)
        {
            if (eventStarterPassagesGroup._biome == biome)
            {
                return eventStarterPassagesGroup._passagesIDList;
            }
        }

        return null;
    }

    public List<string> GetShopEventPassagesIDForBiome(TG_Biome.Biome biome)
    {
        // Same lookup over the shop groups, returning the live list, or null when the biome has no
        // group.
        foreach (var eventStarterPassagesGroup in shopEventStarterPassagesGroupList)
        {
            if (eventStarterPassagesGroup._biome == biome)
            {
                return eventStarterPassagesGroup._passagesIDList;
            }
        }

        return null;
    }

    /// <summary>
    /// Merges all biome groups into one new list holding each ID once, in first-seen order.
    /// Example: groups [a, b] and [b, c] give [a, b, c].
    /// </summary>
    public List<string> GetAllShopEventPassagesID()
    {
        List<string> allPassagesID = new List<string>();
        foreach (var passagesGroup in shopEventStarterPassagesGroupList)
        {
            foreach (var id in passagesGroup._passagesIDList)
            {
                if (!allPassagesID.Contains(id))
                {
                    allPassagesID.Add(id);
                }
            }
        }

        return allPassagesID;
    }

    /// <summary>
    /// Same merge, keeping each ID once, over the random groups.
    /// </summary>
    public List<string> GetAllRandomEventPassagesID()
    {
        List<string> allPassagesID = new List<string>();
        foreach (var passagesGroup in randomEventStarterPassagesGroupList)
        {
            foreach (var id in passagesGroup._passagesIDList)
            {
                if (!allPassagesID.Contains(id))
                {
                    allPassagesID.Add(id);
                }
            }
        }

        return allPassagesID;
    }

    /// <summary>
    /// Same merge, keeping each ID once, over the battle groups.
    /// </summary>
    public List<string> GetAllBattleEventPassagesID()
    {
        List<string> allPassagesID = new List<string>();
        foreach (var passagesGroup in battleEventStarterPassagesGroupList)
        {
            foreach (var id in passagesGroup._passagesIDList)
            {
                if (!allPassagesID.Contains(id))
                {
                    allPassagesID.Add(id);
                }
            }
        }

        return allPassagesID;
    }

    /// <summary>
    /// Returns a copy, so unlike the per-biome getters, changes by the caller leave the stored list
    /// alone.
    /// </summary>
    public List<string> GetAllBossEventPassagesID()
    {
        return new List<string>(bossEventStarterPassagesID);
    }

    /// <summary>
    /// One entry per stored passage, in storage order.
    /// </summary>
    public List<string> GetAllEventPassagesID()
    {
        List<string> allPassagesID = new List<string>();
        foreach (var eventPassage in allEventPassages)
        {
            allPassagesID.Add(eventPassage.event_id);
        }
        return allPassagesID;
    }

    //campfire event only
    public List<string> GetCampfireEventPassagesIDForCampEventType(CampfireEventType campfireEventType)
    {
        // Returns the live list of the first group for the campfire type, or null before
        // InitCampfireEvents has run.
        foreach (var campfireEventGroup in campfireEventStarterPassagesGroupList)
        {
            if (campfireEventGroup._campfireEventType == campfireEventType)
            {
                return campfireEventGroup._passagesIDList;
            }
        }

        return null;
    }
    //campfire event only

    public bool CheckIfEventWithSameIDExist(string id)
    {
        foreach (var eventPassage in allEventPassages)
        {
            if (eventPassage.event_id == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Linear search returning the first passage with the ID, or null when absent, so callers need
    /// a null check.
    /// </summary>
    public TG_Event GetEventWithIDFromPool_All(string id)
    {
        foreach (var eventPassage in allEventPassages)
        {
            if (eventPassage.event_id == id)
            {
                return eventPassage;
            }
        }

        return null;
    }

    /// <summary>
    /// Reports every starter list that holds eventTitle, so one ID can yield several types. Each
    /// biome-grouped kind adds its type once even if the ID is in many groups, because of the
    /// break. Campfire groups are checked without a break and add one entry per matching activity.
    /// Example: an ID in two random groups and the STUDY group gives [RANDOM, CAMPFIRE_STUDY]. An
    /// unknown ID gives an empty list.
    /// </summary>
    public List<TG_EventType> GetEventTypesFromEventTitle(string eventTitle)
    {
        List<TG_EventType> eventTypes = new List<TG_EventType>();

        if (storyEventStarterPassagesID.Contains(eventTitle))
        {
            eventTypes.Add(TG_EventType.STORY);
        }

        if (bossEventStarterPassagesID.Contains(eventTitle))
        {
            eventTypes.Add(TG_EventType.BOSS);
        }

        foreach (var groupStarterPassage in randomEventStarterPassagesGroupList)
        {
            if (groupStarterPassage._passagesIDList.Contains(eventTitle))
            {
                eventTypes.Add(TG_EventType.RANDOM);
                break;
            }
        }

        foreach (var groupStarterPassage in shopEventStarterPassagesGroupList)
        {
            if (groupStarterPassage._passagesIDList.Contains(eventTitle))
            {
                eventTypes.Add(TG_EventType.SHOP);
                break;
            }
        }

        foreach (var groupStarterPassage in battleEventStarterPassagesGroupList)
        {
            if (groupStarterPassage._passagesIDList.Contains(eventTitle))
            {
                eventTypes.Add(TG_EventType.BATTLE);
                break;
            }
        }

        foreach (var groupStarterPassage in campfireEventStarterPassagesGroupList)
        {
            if (groupStarterPassage._passagesIDList.Contains(eventTitle))
            {
                if (groupStarterPassage._campfireEventType == CampfireEventType.GATHER)
                {
                    eventTypes.Add(TG_EventType.CAMPFIRE_GATHER);
                }
                else if (groupStarterPassage._campfireEventType == CampfireEventType.REST)
                {
                    eventTypes.Add(TG_EventType.CAMPFIRE_REST);
                }
                else if (groupStarterPassage._campfireEventType == CampfireEventType.SCAVENGE)
                {
                    eventTypes.Add(TG_EventType.CAMPFIRE_SCAVENGE);
                }
                else if (groupStarterPassage._campfireEventType == CampfireEventType.STUDY)
                {
                    eventTypes.Add(TG_EventType.CAMPFIRE_STUDY);
                }
                else if (groupStarterPassage._campfireEventType == CampfireEventType.TRAIN)
                {
                    eventTypes.Add(TG_EventType.CAMPFIRE_TRAIN);
                }
            }
        }

        return eventTypes;
    }
    
    /// <summary>
    /// Removes every passage with the ID, walking backwards so RemoveAt does not shift indices
    /// still to be checked. The starter ID lists are left untouched; RemoveEventIDFromEventTypeList
    /// handles those.
    /// </summary>
    public void DeleteEventPassageByEventID(string eventId)
    {
        for (int i = allEventPassages.Count - 1; i >= 0; i--)
        {
            if (allEventPassages[i].event_id == eventId)
            {
                allEventPassages.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Undoes AddEventIDToEventType for one kind; grouped kinds drop the ID from every group
    /// whatever its biome. List.Remove deletes only the first occurrence in each list, so an ID
    /// appended twice to a group leaves one copy behind.
    /// </summary>
    public void RemoveEventIDFromEventTypeList(string eventId, TG_EventType eventType)
    {
        switch (eventType)
        {
            case TG_EventType.RANDOM:
            {
                foreach (var group in randomEventStarterPassagesGroupList)
                {
                    group._passagesIDList.Remove(eventId);
                }

                break;
            }
            case TG_EventType.BATTLE:
            {
                foreach (var group in battleEventStarterPassagesGroupList)
                {
                    group._passagesIDList.Remove(eventId);
                }

                break;
            }
            case TG_EventType.BOSS:
                bossEventStarterPassagesID.Remove(eventId);
                break;
            case TG_EventType.STORY:
                storyEventStarterPassagesID.Remove(eventId);
                break;
            case TG_EventType.SHOP:
            {
                foreach (var group in shopEventStarterPassagesGroupList)
                {
                    group._passagesIDList.Remove(eventId);
                }

                break;
            }
            // Campfire cases filter by activity, so only the groups for that activity are touched.
            case TG_EventType.CAMPFIRE_REST:
            {
                foreach (var group in campfireEventStarterPassagesGroupList)
                {
                    if (group._campfireEventType == CampfireEventType.REST)
                    {
                        group._passagesIDList.Remove(eventId);
                    }
                }

                break;
            }
            case TG_EventType.CAMPFIRE_STUDY:
            {
                foreach (var group in campfireEventStarterPassagesGroupList)
                {
                    if (group._campfireEventType == CampfireEventType.STUDY)
                    {
                        group._passagesIDList.Remove(eventId);
                    }
                }

                break;
            }
            case TG_EventType.CAMPFIRE_TRAIN:
            {
                foreach (var group in campfireEventStarterPassagesGroupList)
                {
                    if (group._campfireEventType == CampfireEventType.TRAIN)
                    {
                        group._passagesIDList.Remove(eventId);
                    }
                }

                break;
            }
            case TG_EventType.CAMPFIRE_SCAVENGE:
            {
                foreach (var group in campfireEventStarterPassagesGroupList)
                {
                    if (group._campfireEventType == CampfireEventType.SCAVENGE)
                    {
                        group._passagesIDList.Remove(eventId);
                    }
                }

                break;
            }
            case TG_EventType.CAMPFIRE_GATHER:
            {
                foreach (var group in campfireEventStarterPassagesGroupList)
                {
                    if (group._campfireEventType == CampfireEventType.GATHER)
                    {
                        group._passagesIDList.Remove(eventId);
                    }
                }

                break;
            }
        }
    }
    
    /// <summary>
    /// Routes to the matching add method. Biomes only matters for RANDOM, BATTLE and SHOP, where
    /// its default of null puts the ID in every biome group. A TG_EventType value without a case
    /// here is ignored.
    /// </summary>
    public void AddEventIDToEventType(string eventId, TG_EventType eventType, List<TG_Biome.Biome> biomes = null)
    {
        switch (eventType)
        {
            case TG_EventType.RANDOM:
            {
                AddRandomEventStarterID(eventId, biomes);
                break;
            }
            case TG_EventType.BATTLE:
            {
                AddBattleEventStarterID(eventId, biomes);
                break;
            }
            case TG_EventType.BOSS:
                AddBossEventStarterID(eventId);
                break;
            case TG_EventType.STORY:
                AddStoryEventStarterID(eventId);
                break;
            case TG_EventType.SHOP:
            {
                AddShopEventStarterID(eventId, biomes);
                break;
            }
            case TG_EventType.CAMPFIRE_REST:
            {
                AddCampfirePassage(eventId, CampfireEventType.REST);
                break;
            }
            case TG_EventType.CAMPFIRE_STUDY:
            {
                AddCampfirePassage(eventId, CampfireEventType.STUDY);
                break;
            }
            case TG_EventType.CAMPFIRE_TRAIN:
            {
                AddCampfirePassage(eventId, CampfireEventType.TRAIN);
                break;
            }
            case TG_EventType.CAMPFIRE_SCAVENGE:
            {
                AddCampfirePassage(eventId, CampfireEventType.SCAVENGE);
                break;
            }
            case TG_EventType.CAMPFIRE_GATHER:
            {
                AddCampfirePassage(eventId, CampfireEventType.GATHER);
                break;
            }
        }
    }

    /// <summary>
    /// Collects the biome of each battle group that holds the ID, in group order; empty when no
    /// battle group has it.
    /// </summary>
    public List<TG_Biome.Biome> GetAllBiomesFromBattleID(string battleID)
    {
        var newBiomeList = new List<TG_Biome.Biome>();

        foreach (var battleEventStarterPassagesGroup in battleEventStarterPassagesGroupList)
        {
            if (battleEventStarterPassagesGroup._passagesIDList.Contains(battleID))
            {
                newBiomeList.Add(battleEventStarterPassagesGroup._biome);
            }
        }

        return newBiomeList;
    }
}
