/*
 * Stores ID-tagged portrait sprites, event sprites and Spine skeleton data in three lists, with
 * lookups, existence checks and adders. Every lookup is a linear scan that returns the first ID
 * match, or null or false. Adding a portrait or event sprite with an existing ID replaces its
 * sprite in place, while adding skeleton data always appends. The GetAll methods return the live
 * lists, so changes made through them alter the database.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "ImageDatabase", menuName = "Database/Image Database")]
public class TG_SO_ImageDatabase : ScriptableObject
{
    [Serializable]
    public class SpriteGroup
    {
        public string ID;
        public Sprite sprite;

        public SpriteGroup(string newID, Sprite newSprite)
        {
            this.ID = newID;
            this.sprite = newSprite;
        }
    }

    [Serializable]
    public class SkeletonDataGroup
    {
        public string ID;
        public SkeletonDataAsset skeletonData;

        public SkeletonDataGroup(string newID, SkeletonDataAsset newSkeletonData)
        {
            this.ID = newID;
            this.skeletonData = newSkeletonData;
        }
    }

    /// <summary>
    /// Static, so one flag is shared by all instances and lasts until the domain reloads.
    /// </summary>
    public static bool isInitialized = false;

    public List<SpriteGroup> portraitSpriteList;
    public List<SpriteGroup> eventSpriteList;
    public List<SkeletonDataGroup> skeletonDataList;

    /// <summary>
    /// Swaps in fresh portrait and event lists, leaving skeleton data alone. Lists handed out
    /// earlier keep their old contents.
    /// </summary>
    public void ResetStaticImageDatabase()
    {
        portraitSpriteList = new List<SpriteGroup>();
        eventSpriteList = new List<SpriteGroup>();
    }
    /// <summary>
    /// Empties the portrait and event lists in place, which also empties any reference obtained
    /// from GetAll. Skeleton data is kept.
    /// </summary>
    public void ClearDatabase()
    {
        portraitSpriteList.Clear();
        eventSpriteList.Clear();
    }

    public Sprite GetPortraitSpriteByID(string ID)
    {
        foreach (SpriteGroup spriteGroup in portraitSpriteList)
        {
            if (spriteGroup.ID == ID)
            {
                return spriteGroup.sprite;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the stored list itself, not a copy.
    /// </summary>
    public List<SpriteGroup> GetAllPortraitSpriteGroupList()
    {
        return portraitSpriteList;
    }

    public Sprite GetEventSpriteByID(string ID)
    {
        foreach (SpriteGroup spriteGroup in eventSpriteList)
        {
            if (spriteGroup.ID == ID)
            {
                return spriteGroup.sprite;
            }
        }

        return null;
    }
    public List<SpriteGroup> GetAllEventSpriteGroupList()
    {
        return eventSpriteList;
    }

    public SkeletonDataAsset GetSkeletonDataByID(string ID)
    {
        foreach (SkeletonDataGroup skeletonDataGroup in skeletonDataList)
        {
            if (skeletonDataGroup.ID == ID)
            {
                return skeletonDataGroup.skeletonData;
            }
        }

        return null;
    }
    public List<SkeletonDataGroup> GetAllSkeletonDataGroupList()
    {
        return skeletonDataList;
    }


    /// <summary>
    /// Acts as an upsert. An existing ID keeps its position and only its sprite changes, so IDs
    /// stay unique.
    /// </summary>
    public void AddPortraitSpriteToDatabase(string ID, Sprite sprite)
    {
        foreach (var spriteGroup in portraitSpriteList)
        {
            if (spriteGroup.ID == ID)
            {
                spriteGroup.sprite = sprite;
                return;
            }
        }

        portraitSpriteList.Add(new SpriteGroup(ID, sprite));
    }
    public void AddEventSpriteToDatabase(string ID, Sprite sprite)
    {
        foreach (var spriteGroup in eventSpriteList)
        {
            if (spriteGroup.ID == ID)
            {
                spriteGroup.sprite = sprite;
                return;
            }
        }

        eventSpriteList.Add(new SpriteGroup(ID, sprite));
    }
    /// <summary>
    /// Has no duplicate check. A repeated ID adds a second entry, and GetSkeletonDataByID keeps
    /// returning the first one.
    /// </summary>
    public void AddSkeletonDataToDatabase(string ID, SkeletonDataAsset skeletonDataAsset)
    {
        skeletonDataList.Add(new SkeletonDataGroup(ID, skeletonDataAsset));
    }

    public bool CheckIfPortraitSpriteExist(string ID)
    {
        foreach (var spriteGroup in portraitSpriteList)
        {
            if (spriteGroup.ID == ID)
            {
                return true;
            }
        }

        return false;
    }
    public bool CheckIfEventSpriteExist(string ID)
    {
        foreach (var spriteGroup in eventSpriteList)
        {
            if (spriteGroup.ID == ID)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Matches on ID only, so it is true even if the stored asset is null.
    /// </summary>
    public bool CheckIfSkeletonDataExist(string ID)
    {
        foreach(var spriteGroup in skeletonDataList)
        {
            if (spriteGroup.ID == ID)
            {
                return true;
            }
        }

        return false;
    }
}
