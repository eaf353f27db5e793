// Stand-in for Steamworks.NET's Workshop API (SteamUGC) and call results: the Workshop is a local folder (Workshop/ under the
// player folder); a submitted item's content folder is copied to Workshop/<item id> instead of being uploaded, and the items
// in that folder are the subscribed, installed ones. A call's result is delivered as soon as it is awaited.
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
    public enum EResult { k_EResultNone = 0, k_EResultOK = 1, k_EResultFail = 2, k_EResultNoConnection = 3, k_EResultInvalidParam = 8 }
    public enum EWorkshopFileType { k_EWorkshopFileTypeFirst = 0, k_EWorkshopFileTypeCommunity = 0, k_EWorkshopFileTypeMicrotransaction = 1 }

    public struct PublishedFileId_t
    {
        public ulong m_PublishedFileId;
        public PublishedFileId_t(ulong value) { m_PublishedFileId = value; }
        public override string ToString() { return m_PublishedFileId.ToString(); }
    }

    public struct UGCUpdateHandle_t
    {
        public ulong m_UGCUpdateHandle;
        public UGCUpdateHandle_t(ulong value) { m_UGCUpdateHandle = value; }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public struct CreateItemResult_t
    {
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
        public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;
    }

    public struct SubmitItemUpdateResult_t
    {
        public EResult m_eResult;
        public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;
        public PublishedFileId_t m_nPublishedFileId;
    }

    public static class SteamUtils
    {
        // The stand-in runs under no Steam app: the invalid app id.
        public static AppId_t GetAppID() { return new AppId_t(0); }
    }

    public static class SteamUGC
    {
        internal class Item { public ulong id; public AppId_t app; public string title; public string contentFolder; }

        private static readonly Dictionary<ulong, Item> s_Items = new Dictionary<ulong, Item>();
        private static readonly Dictionary<ulong, Item> s_Updates = new Dictionary<ulong, Item>();
        private static ulong s_NextId = 1;

        internal static IReadOnlyCollection<Item> Items => s_Items.Values;

        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType)
        {
            // Unlike Steam, whose servers assign item ids, ids come from a counter first raised
            // past every numeric folder in Workshop/: with folders 3 and 7 the new item gets 8.
            foreach (ulong published in LocalItems()) if (published >= s_NextId) s_NextId = published + 1;
            var item = new Item { id = s_NextId++, app = nConsumerAppId };
            s_Items[item.id] = item;
            var result = new CreateItemResult_t { m_eResult = SteamManager.Initialized ? EResult.k_EResultOK : EResult.k_EResultNoConnection, m_nPublishedFileId = new PublishedFileId_t(item.id) };
            return CallResults.Post(result);
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
        {
            s_Items.TryGetValue(nPublishedFileID.m_PublishedFileId, out Item item);
            ulong handle = s_NextId++;
            s_Updates[handle] = item;
            return new UGCUpdateHandle_t(handle);
        }

        public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle)
        {
            if (!s_Updates.TryGetValue(handle.m_UGCUpdateHandle, out Item item) || item == null) return false;
            item.title = pchTitle;
            return true;
        }

        public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder)
        {
            if (!s_Updates.TryGetValue(handle.m_UGCUpdateHandle, out Item item) || item == null) return false;
            item.contentFolder = pszContentFolder;
            return true;
        }

        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote)
        {
            s_Updates.TryGetValue(handle.m_UGCUpdateHandle, out Item item);
            s_Updates.Remove(handle.m_UGCUpdateHandle);
            // Where Steam uploads the content, this copies the folder to Workshop/<id>, replacing
            // an earlier copy; a content folder that does not exist is skipped and the result
            // still says OK.
            if (item != null && Directory.Exists(item.contentFolder)) CopyFolder(item.contentFolder, LocalFolder(item.id));
            var result = new SubmitItemUpdateResult_t
            {
                m_eResult = item != null ? EResult.k_EResultOK : EResult.k_EResultInvalidParam,
                m_nPublishedFileId = new PublishedFileId_t(item != null ? item.id : 0)
            };
            return CallResults.Post(result);
        }

        // Where a submitted item's content lands.
        internal static string LocalFolder(ulong id) => Path.Combine(UnityEngine.Application.RootFolder, "Workshop", id.ToString());

        private static void CopyFolder(string from, string to)
        {
            if (Directory.Exists(to)) Directory.Delete(to, true);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        // The items in the local Workshop folder, by id.
        private static List<ulong> LocalItems()
        {
            var ids = new List<ulong>();
            string root = Path.Combine(UnityEngine.Application.RootFolder, "Workshop");
            if (Directory.Exists(root))
                foreach (string dir in Directory.GetDirectories(root))
                    if (ulong.TryParse(Path.GetFileName(dir), out ulong id)) ids.Add(id);
            ids.Sort();
            return ids;
        }

        public static uint GetNumSubscribedItems() { return (uint)LocalItems().Count; }

        public static uint GetSubscribedItems(PublishedFileId_t[] pvecPublishedFileID, uint cMaxEntries)
        {
            List<ulong> ids = LocalItems();
            uint count = 0;
            for (; count < ids.Count && count < cMaxEntries && count < pvecPublishedFileID.Length; count++)
                pvecPublishedFileID[count] = new PublishedFileId_t(ids[(int)count]);
            return count;
        }

        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
        {
            // Unlike Steam, which reports the item's update time and caps the path at
            // cchFolderSize characters, the time stamp stays 0 and that size is ignored; the size
            // on disk sums every file below the folder.
            punSizeOnDisk = 0; pchFolder = null; punTimeStamp = 0;
            string folder = LocalFolder(nPublishedFileID.m_PublishedFileId);
            if (!Directory.Exists(folder)) return false;
            pchFolder = folder;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) punSizeOnDisk += (ulong)new FileInfo(file).Length;
            return true;
        }
    }

    // Results of asynchronous calls, kept until a CallResult asks for them.
    internal static class CallResults
    {
        private static readonly Dictionary<ulong, object> s_Results = new Dictionary<ulong, object>();
        private static ulong s_Next = 1;

        internal static SteamAPICall_t Post(object result)
        {
            ulong id = s_Next++;
            s_Results[id] = result;
            return new SteamAPICall_t(id);
        }

        internal static bool Take(SteamAPICall_t call, out object result)
        {
            if (!s_Results.TryGetValue(call.m_SteamAPICall, out result)) return false;
            s_Results.Remove(call.m_SteamAPICall);
            return true;
        }
    }

    public sealed class CallResult<T> where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private readonly APIDispatchDelegate m_Func;

        private CallResult(APIDispatchDelegate func) { m_Func = func; }

        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            var f = func ?? m_Func;
            // Unlike Steamworks.NET, which calls back later from SteamAPI.RunCallbacks, the
            // callback runs inside Set; an unknown or already taken call gives default(T) with
            // bIOFailure true.
            if (CallResults.Take(hAPICall, out object result))
                f?.Invoke(result is T t ? t : default(T), !(result is T));
            else
                f?.Invoke(default(T), true);
        }
    }
}
