/*
 * Audio asset that groups background music, ambient and UI sound clips for the game. Each music or
 * ambient getter returns one clip chosen at random from its list through a single private
 * System.Random. The UI sounds are single fixed clips exposed read-only. An empty or unset list
 * gives a null clip, which callers have to handle.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "AudioData", menuName = "Data/Audio/AudioData")]
public class TG_SO_AudioData : ScriptableObject
{
    /// <summary>
    /// Each scene or battle kind has its own list. Every call to its getter draws again, so the
    /// same clip can come up twice in a row.
    /// </summary>
    [BoxGroup("BGM"), SerializeField] private List<AudioClip> m_MainMenuBgms = new List<AudioClip>();
    [BoxGroup("BGM"), SerializeField] private List<AudioClip> m_WorldMapBgms = new List<AudioClip>();
    [BoxGroup("BGM"), SerializeField] private List<AudioClip> m_NormalBattleBgms = new List<AudioClip>();
    [BoxGroup("BGM"), SerializeField] private List<AudioClip> m_EliteBattleBgms = new List<AudioClip>();
    [BoxGroup("BGM"), SerializeField] private List<AudioClip> m_BossBattleBgms = new List<AudioClip>();

    [BoxGroup("Ambient"), SerializeField] private List<AudioClip> m_Ambients = new List<AudioClip>();

    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_ConfirmButtonSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_CancelButtonSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_GenericButtonSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_OpenPanelSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_LevelUpSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_DiscardSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_UpgradeSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_BuySfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_SaveLoadSfx;
    [BoxGroup("UI SFX"), SerializeField] private AudioClip m_SFXVolumeChangeSfx;

    // picks of music do not touch the game's seeded UnityEngine.Random state
    private readonly System.Random m_Picker = new System.Random();

    public AudioClip ConfirmButtonSfx => m_ConfirmButtonSfx;
    public AudioClip CancelButtonSfx => m_CancelButtonSfx;
    public AudioClip GenericButtonSfx => m_GenericButtonSfx;
    public AudioClip OpenPanelSfx => m_OpenPanelSfx;
    public AudioClip LevelUpSfx => m_LevelUpSfx;
    public AudioClip DiscardSfx => m_DiscardSfx;
    public AudioClip UpgradeSfx => m_UpgradeSfx;
    public AudioClip BuySfx => m_BuySfx;
    public AudioClip SaveLoadSfx => m_SaveLoadSfx;
    public AudioClip SFXVolumeChangeSfx => m_SFXVolumeChangeSfx;

    public AudioClip GetMainMenuBgm() { return Pick(m_MainMenuBgms); }
    public AudioClip GetWorldMapBgm() { return Pick(m_WorldMapBgms); }
    public AudioClip GetNormalBattleBgm() { return Pick(m_NormalBattleBgms); }
    public AudioClip GetEliteBattleBgm() { return Pick(m_EliteBattleBgms); }
    public AudioClip GetBossBattleBgm() { return Pick(m_BossBattleBgms); }
    public AudioClip GetAmibent() { return Pick(m_Ambients); }

    /// <summary>
    /// Returns null for a null or empty list. Otherwise Next(Count) gives an index from 0 to
    /// Count-1, so each clip has the same chance. A list of three clips yields index 0, 1 or 2.
    /// </summary>
    private AudioClip Pick(List<AudioClip> clips)
    {
        if (clips == null || clips.Count == 0)
            return null;
        return clips[m_Picker.Next(clips.Count)];
    }
}
