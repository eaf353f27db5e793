/*
 * Registers sprites in two ways. Base sprites go directly into the shared image database. Mod PNG
 * files are loaded from disk into textures by coroutines, then the resulting sprites are attached
 * to the owning module. ImportImageFiles_Mod starts one coroutine per file that is not already
 * loaded. Each finished load removes its path from the caller's list, and the method yields until
 * both lists are empty before invoking the completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class TG_ImageImporter : MonoBehaviour
{
    /// <summary>
    /// Only the base path writes here; mod sprites are stored on the module itself.
    /// </summary>
    [SerializeField] TG_SO_ImageDatabase imageDatabase;

    public void Start()
    {

    }

    /// <summary>
    /// A sprite whose name is already registered is skipped, so the first sprite registered under a
    /// name is kept. Either list may be null.
    /// </summary>
    public void ImportImageFiles_Base(List<Sprite> imageCharaPortraitSprites, List<Sprite> imageEventBGSprites)
    {
        if (imageCharaPortraitSprites != null)
        {
            foreach (Sprite s in imageCharaPortraitSprites)
            {
                if (!imageDatabase.CheckIfPortraitSpriteExist(s.name))
                {
                    imageDatabase.AddPortraitSpriteToDatabase(s.name, s);
                }
            }
        }

        if (imageEventBGSprites != null)
        {
            foreach (Sprite s in imageEventBGSprites)
            {
                if (!imageDatabase.CheckIfEventSpriteExist(s.name))
                {
                    imageDatabase.AddEventSpriteToDatabase(s.name, s);
                }
            }
        }
    }

    /// <summary>
    /// Both lists are mutated: they serve as pending sets that the per-file callbacks shrink, and
    /// that is what ends the wait loop.
    /// </summary>
    public IEnumerator ImportImageFiles_Mod(TG_SO_Module targetModule, List<string> newImageCharaPortraitFilePaths, List<string> newImageEventBGFilePaths, Action afterLoadingCompleteAction)
    {
        LoadAllCharaPortraits(targetModule, newImageCharaPortraitFilePaths);
        LoadAllEventBG(targetModule, newImageEventBGFilePaths);

        while (newImageCharaPortraitFilePaths.Count > 0 || newImageEventBGFilePaths.Count > 0) yield return null;

        if (afterLoadingCompleteAction != null)
        {
            afterLoadingCompleteAction();
        }
    }

    public void LoadAllCharaPortraits(TG_SO_Module targetModule, List<string> imageCharaPortraitFilePaths)
    {
        // Walking backwards means a Remove at index i never shifts the indices still to be
        // visited.
        for (int i = imageCharaPortraitFilePaths.Count - 1; i >= 0; i--)
        {
            string fileName = imageCharaPortraitFilePaths[i];
            string spriteName = System.IO.Path.GetFileNameWithoutExtension(fileName);

            // A file whose name (without extension) is already on the module counts as done, so
            // loading a module again does not reload its images.
            if (targetModule.GetImagePortrait(spriteName) != null)
            {
                imageCharaPortraitFilePaths.Remove(fileName);
                continue;
            }

            StartCoroutine(LoadImageCharaPortrait(targetModule, fileName, () =>
            {
                imageCharaPortraitFilePaths.Remove(fileName);
            }));
        }
    }

    public void LoadAllEventBG(TG_SO_Module targetModule, List<string> imageEventBGFilePaths)
    {
        for (int i = imageEventBGFilePaths.Count - 1; i >= 0; i--)
        {
            string fileName = imageEventBGFilePaths[i];
            string spriteName = System.IO.Path.GetFileNameWithoutExtension(fileName);
            if (targetModule.GetImageBG(spriteName) != null)
            {
                imageEventBGFilePaths.Remove(fileName);
                continue;
            }
            StartCoroutine(LoadEventBG(targetModule, fileName, () =>
            {
                imageEventBGFilePaths.Remove(fileName);
            }));
        }
    }

    private IEnumerator LoadImageCharaPortrait(TG_SO_Module targetModule, string path, Action _afterLoadingCompleteAction)
    {
        string filePath = path;

        if (File.Exists(filePath))
        {
            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture("file://" + filePath))
            {
                // Requests a readable texture so its pixel data stays available on the CPU side
                // for Compress.
                DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
                uwr.downloadHandler = texDl;

                yield return uwr.SendWebRequest();

                // Failures still invoke the callback, so the path leaves the pending list and the
                // caller's wait can end.
                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    Debug.Log("c");
                    if (_afterLoadingCompleteAction != null)
                    {
                        _afterLoadingCompleteAction();
                    }
                }
                else
                {
                    Texture2D t2d = texDl.texture;
                    // Point filtering keeps pixels sharp. Compress(false) uses the lower-quality,
                    // faster compression mode.
                    t2d.filterMode = FilterMode.Point;
                    t2d.Compress(false);
                    // Pivot at the bottom-left corner, with 100 pixels per world unit.
                    Sprite tempSprite = Sprite.Create(t2d, new Rect(0.0f, 0.0f, t2d.width, t2d.height), Vector2.zero, 100);
                    // For example, ".../charaPortrait/hero.png" is named "hero", the key
                    // GetImagePortrait checks on later loads.
                    tempSprite.name = System.IO.Path.GetFileNameWithoutExtension(filePath);
                    targetModule.AddImagePortrait(tempSprite);
                    if (_afterLoadingCompleteAction != null)
                    {
                        _afterLoadingCompleteAction();
                    }
                }
            }
        }
        else
        {
            Debug.Log("NO FILE");
            yield return null;
        }
    }

    private IEnumerator LoadEventBG(TG_SO_Module targetModule, string path, Action _afterLoadingCompleteAction)
    {
        string filePath = path;

        if (File.Exists(filePath))
        {
            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture("file://" + filePath))
            {
                DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
                uwr.downloadHandler = texDl;

                yield return uwr.SendWebRequest();

                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    if (_afterLoadingCompleteAction != null)
                    {
                        _afterLoadingCompleteAction();
                    }
                }
                else
                {
                    Texture2D t2d = texDl.texture;
                    t2d.filterMode = FilterMode.Point;
                    // Unlike the portrait loader, the sprite is created before the texture is
                    // compressed.
                    Sprite tempSprite = Sprite.Create(t2d, new Rect(0.0f, 0.0f, t2d.width, t2d.height), Vector2.zero, 100);
                    t2d.Compress(false);
                    tempSprite.name = System.IO.Path.GetFileNameWithoutExtension(filePath);
                    targetModule.AddImageBG(tempSprite);
                    if (_afterLoadingCompleteAction != null)
                    {
                        _afterLoadingCompleteAction();
                    }
                }
            }
        }
    }
}
