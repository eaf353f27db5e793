/*
 * Describes a content module with its DLC app ID, JSON text assets, cover image, portrait and
 * event sprite lists, dependencies and an enabled flag. The Add methods create a list on first
 * use, so a module can start with null lists. The Get methods match the requested ID against each
 * sprite's asset name and return the first hit. They return null when the list is missing or
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "Module", menuName = "Data/Module")]
public class TG_SO_Module : ScriptableObject
{
    public string modName;
    public uint dlcAppID;

    [Space(5)]
    [Header("JSON")]
    public TextAsset scenarioAsset;
    public TextAsset event_content_Asset;
    public TextAsset event_title_Asset;
    public TextAsset dialogAsset;
    public Texture2D mod_cover_image;

    [Space(5)]
    [Header("Character Portraits")]
    public List<Sprite> imagePortraitList;
    [Space(5)]
    [Header("Event Images")]
    public List<Sprite> imageBGList;
    [Space(5)]
    [Header("Dependencies")]
    public List<TG_SO_Module> moduleDependencies;
    [Space(5)]
    [Header("Misc")]
    public bool isEnabled = false;

    /// <summary>
    /// Odin's ReadOnly only blocks inspector editing, and code can still assign these fields.
    /// </summary>
    [Sirenix.OdinInspector.ReadOnly]
    public TextAsset mod_data;
    [Sirenix.OdinInspector.ReadOnly]
    public string mod_folderPath;

    /// <summary>
    /// Appends without a duplicate check, so a repeated sprite name is found by GetImagePortrait
    /// only at its first position.
    /// </summary>
    public void AddImagePortrait(Sprite imagePortrait)
    {
        if (imagePortraitList == null)
        {
            imagePortraitList = new List<Sprite>();
        }
        imagePortraitList.Add(imagePortrait);
    }
    public void AddImageBG(Sprite imageBG)
    {
        if (imageBGList == null)
        {
            imageBGList = new List<Sprite>();
        }
        imageBGList.Add(imageBG);
    }

    /// <summary>
    /// Compares against the Sprite's object name, which is its asset name rather than a separate ID
    /// field.
    /// </summary>
    public Sprite GetImagePortrait(string ID)
    {
        if (imagePortraitList != null)
        {
            foreach (var spriteImage in imagePortraitList)
            {
                if (spriteImage.name == ID)
                {
                    return spriteImage;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Follows the same null guard and name matching as GetImagePortrait, over the event background
    /// list.
    /// </summary>
    public Sprite GetImageBG(string ID)
    {
        if (imageBGList != null)
        {
            foreach (var spriteImage in imageBGList)
            {
                if (spriteImage.name == ID)
                {
                    return spriteImage;
                }
            }
        }
        return null;
    }
}
