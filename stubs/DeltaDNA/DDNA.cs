// Stand-in for the deltaDNA analytics SDK: events are recorded in memory and logged; nothing is sent.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DeltaDNA
{
    public class Singleton<T> where T : class, new()
    {
        private static T s_Instance;
        public static T Instance { get { return s_Instance ?? (s_Instance = new T()); } }
    }

    public class Settings
    {
        public bool DebugMode { get; set; }
    }

    public class GameEvent
    {
        private readonly List<KeyValuePair<string, object>> m_Params = new List<KeyValuePair<string, object>>();

        public GameEvent(string name) { Name = name; }

        public string Name { get; }
        public ReadOnlyCollection<KeyValuePair<string, object>> Params => m_Params.AsReadOnly();

        public GameEvent AddParam(string key, object value)
        {
            m_Params.Add(new KeyValuePair<string, object>(key, value));
            return this;
        }
    }

    public class DDNA : Singleton<DDNA>
    {
        private readonly List<GameEvent> m_Recorded = new List<GameEvent>();

        public Settings Settings { get; } = new Settings();
        public string ClientVersion { get; set; }
        public ReadOnlyCollection<GameEvent> RecordedEvents => m_Recorded.AsReadOnly();

        public void StartSDK() { }

        public void RecordEvent(GameEvent gameEvent)
        {
            m_Recorded.Add(gameEvent);
            UnityEngine.Debug.Log("[DeltaDNA] recorded " + gameEvent.Name);
        }

        /// <summary>
        /// Empty in this stub, unlike the deltaDNA SDK, whose Upload sends the recorded events to
        /// its collection servers.
        /// </summary>
        public void Upload() { }
    }
}
