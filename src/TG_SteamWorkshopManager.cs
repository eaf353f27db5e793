/*
 * Publishes a local mod folder as a new Steam Workshop item, and lists the install folders of the
 * user's subscribed items. The upload is a two-step asynchronous chain. CreateItem returns a call
 * result whose callback starts an item update, sets the title and content folder, and submits it.
 * A second call result then reports the outcome to the log. Neither method does its work until the
 * Steam API is initialized.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Steam Workshop access for mod modules: uploads a mod folder as a workshop item, lists the installed folders of subscribed items.
/// </summary>
public static class TG_SteamWorkshopManager
{
    /// <summary>
    /// Held in static fields so each pending call result stays referenced until Steam answers; each
    /// upload replaces them.
    /// </summary>
    private static CallResult<CreateItemResult_t> m_CreateItemResult;
    private static CallResult<SubmitItemUpdateResult_t> m_SubmitItemUpdateResult;

    public static void UploadModInFolderToSteam(string title, string folderPath)
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogWarning("Steam is not initialized, cannot upload " + title);
            return;
        }

        m_CreateItemResult = CallResult<CreateItemResult_t>.Create((CreateItemResult_t result, bool ioFailure) =>
        {
            if (ioFailure || result.m_eResult != EResult.k_EResultOK)
            {
                Debug.LogError("Workshop item creation failed: " + result.m_eResult);
                return;
            }

            // The new item's ID comes from the creation result.
            UGCUpdateHandle_t updateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), result.m_nPublishedFileId);
            SteamUGC.SetItemTitle(updateHandle, title);
            SteamUGC.SetItemContent(updateHandle, folderPath);

            m_SubmitItemUpdateResult = CallResult<SubmitItemUpdateResult_t>.Create((SubmitItemUpdateResult_t submitResult, bool submitFailure) =>
            {
                if (submitFailure || submitResult.m_eResult != EResult.k_EResultOK)
                {
                    Debug.LogError("Workshop item upload failed: " + submitResult.m_eResult);
                    return;
                }
                Debug.Log("Uploaded " + title + " to the workshop: " + submitResult.m_nPublishedFileId);
            });
            // The title is also passed as the change note of this first update.
            m_SubmitItemUpdateResult.Set(SteamUGC.SubmitItemUpdate(updateHandle, title));
        });
        m_CreateItemResult.Set(SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity));
    }

    public static List<string> GetListOfSubscribedItemsPaths()
    {
        List<string> paths = new List<string>();
        if (!SteamManager.Initialized)
        {
            return paths;
        }

        uint subscribedCount = SteamUGC.GetNumSubscribedItems();
        PublishedFileId_t[] subscribedItems = new PublishedFileId_t[subscribedCount];
        // Steam returns how many IDs it actually wrote, and that count bounds the loop.
        subscribedCount = SteamUGC.GetSubscribedItems(subscribedItems, subscribedCount);

        for (int i = 0; i < subscribedCount; i++)
        {
            ulong sizeOnDisk;
            string folder;
            uint timeStamp;
            // Items not installed on disk are skipped; the folder path is limited to 1024
            // characters.
            if (SteamUGC.GetItemInstallInfo(subscribedItems[i], out sizeOnDisk, out folder, 1024, out timeStamp))
            {
                paths.Add(folder);
            }
        }

        return paths;
    }
}
