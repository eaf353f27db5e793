/*
 * Maps each commander ID to its list of skin visuals and answers which skins a player may use,
 * plus the art assets of a given skin. GetAllSkinIDListForCommander always includes BASE skins. It
 * adds DLC skins only when the module database reports that DLC as loaded and Steam reports it
 * installed. Every lookup reads baseCommanderSkinList alone, scanning commanders and then skins in
 * order and returning the first match. A moduleDatabase must be assigned before skin IDs are
 * listed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Sirenix.OdinInspector;
using Spine.Unity;
using Steamworks;

[CreateAssetMenu(fileName = "CommanderSkinDatabase", menuName = "Database/CommanderSkinDatabase")]

public class TG_SO_CommanderSkinDatabase : ScriptableObject
{
    [System.Serializable]
    public class CommanderSkin
    {
        public string commanderID;
        public List<TG_CommanderVisual> commanderVisualList;
    }
    public List<CommanderSkin> baseCommanderSkinList;
    [ReadOnly][SerializeField] private List<CommanderSkin> modCommanderSkinList;
    public TG_SO_ModulesDatabase moduleDatabase;

    /// <summary>
    /// Combines every CommanderSkin entry with a matching ID, in list order. For example, BASE skin
    /// "a" plus DLC skin "b" whose app ID is loaded but not installed yields only ["a"]. A skin
    /// whose type is neither BASE nor DLC is never listed.
    /// </summary>
    public List<string> GetAllSkinIDListForCommander(string commanderID)
    {
        // Fetched once per call so that each DLC skin only needs a list Contains check.
        List<uint> loadedDLCIDList = moduleDatabase.GetAllLoadedModuleDLCID();
        List<string> list = new List<string>();
        foreach (CommanderSkin skin in baseCommanderSkinList)
        {
            if (skin.commanderID == commanderID)
            {
                for (int i = 0; i < skin.commanderVisualList.Count; i++)
                {
                    if (skin.commanderVisualList[i].skinType == TG_CommanderVisual.SkinType.BASE)
                    {
                        list.Add(skin.commanderVisualList[i].skinDataID);
                    }
                    else if (skin.commanderVisualList[i].skinType == TG_CommanderVisual.SkinType.DLC)
                    {
                        // Checks the loaded-module list before querying Steam, so the Steam call
                        // only happens for DLC that a loaded module provides.
                        if (loadedDLCIDList.Contains(skin.commanderVisualList[i].dlcAppID) == true)
                        {
                            // Steamworks reports whether the DLC with this app ID is installed for
                            // the current user. Ownership without installation does not pass.
                            bool isDLCInstalled = SteamApps.BIsDlcInstalled(new AppId_t(skin.commanderVisualList[i].dlcAppID));

                            if (isDLCInstalled == true)
                            {
                                list.Add(skin.commanderVisualList[i].skinDataID);
                            }
                        }
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Returns the whole visual record, unlike the getters below, which each pick out one asset
    /// from it. Returns null when either the commander or the skin ID is absent.
    /// </summary>
    public TG_CommanderVisual GetCommanderVisualData(string commanderID, string skinID)
    {
        foreach (CommanderSkin skin in this.baseCommanderSkinList)
        {
            if (skin.commanderID == commanderID)
            {
                foreach (TG_CommanderVisual visual in skin.commanderVisualList)
                {
                    if (visual.skinDataID == skinID)
                    {
                        return visual;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Follows the same two-level search as GetCommanderVisualData but returns only the head icon
    /// sprite.
    /// </summary>
    public Sprite GetHeadIconForSkin(string commanderID, string skinID)
    {
        foreach (CommanderSkin skin in this.baseCommanderSkinList)
        {
            if (skin.commanderID == commanderID)
            {
                foreach (TG_CommanderVisual visual in skin.commanderVisualList)
                {
                    if (visual.skinDataID == skinID)
                    {
                        return visual.commanderHeadIcon;
                    }
                }
            }
        }

        return null;
    }
    public Sprite GetCardIconForSkin(string commanderID, string skinID)
    {
        foreach (CommanderSkin skin in this.baseCommanderSkinList)
        {
            if (skin.commanderID == commanderID)
            {
                foreach (TG_CommanderVisual visual in skin.commanderVisualList)
                {
                    if (visual.skinDataID == skinID)
                    {
                        return visual.commanderCardIcon;
                    }
                }
            }
        }

        return null;
    }
    public Sprite GetStaticSpriteForSkin(string commanderID, string skinID)
    {
        foreach(CommanderSkin skin in this.baseCommanderSkinList)
        {
            if (skin.commanderID == commanderID)
            {
                foreach(TG_CommanderVisual visual in skin.commanderVisualList)
                {
                    if (visual.skinDataID == skinID)
                    {
                        return visual.commanderPortrait;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the Spine skeleton data of the matching skin, or null. A DLC skin is returned here
    /// even when it would not appear in GetAllSkinIDListForCommander.
    /// </summary>
    public SkeletonDataAsset GetSkeletonDataAssetForSkin(string commanderID, string skinID)
    {
        foreach (CommanderSkin skin in this.baseCommanderSkinList)
        {
            if (skin.commanderID == commanderID)
            {
                foreach (TG_CommanderVisual visual in skin.commanderVisualList)
                {
                    if (visual.skinDataID == skinID)
                    {
                        return visual.commanderSkeletonDataAsset;
                    }
                }
            }
        }

        return null;
    }
}
