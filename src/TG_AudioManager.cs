/*
 * Single shared audio manager that plays music, ambient loops and sound effects on three dedicated
 * AudioSources. It sets their group volumes through exposed AudioMixer parameters. Clips come from
 * the audio data asset, so the music, ambient and UI methods only pick a clip and pass it to
 * PlayBgm, PlayAmbient or PlaySfx. Music and ambient restart only when the requested clip differs
 * from the one loaded. Effects either layer as one-shots or replace the sfx source's clip.
 */
using UnityEngine;
using UnityEngine.Audio;

public class TG_AudioManager : MyTools_GenericSingleton<TG_AudioManager> {
    [Header("Audio Mixer")]
    [SerializeField] private AudioMixer m_AudioMixer;

    [Header("Audio Source")]
    [SerializeField] private AudioSource m_BgmSource;
    [SerializeField] private AudioSource m_AmbientSource;
    [SerializeField] private AudioSource m_SfxSource;

    [Header("Audio Snapshot")]
    [SerializeField] private AudioMixerSnapshot m_InBattleSnapshot;
    [SerializeField] private AudioMixerSnapshot m_BattlePausedSnapshot;
    [SerializeField] private AudioMixerSnapshot m_BattleSloMoSnapshot;

    [Header("Audio Data")]
    [SerializeField] private TG_SO_AudioData m_AudioData;

    #region ------------- PROPERTIES -------------
    public AudioSource BgmSource { get => m_BgmSource; set => m_BgmSource = value; }
    public AudioSource AmbientSource { get => m_AmbientSource; set => m_AmbientSource = value; }
    public AudioSource SfxSource { get => m_SfxSource; set => m_SfxSource = value; }
    public AudioMixerSnapshot InBattleSnapshot { get => m_InBattleSnapshot; set => m_InBattleSnapshot = value; }
    public AudioMixerSnapshot BattlePausedSnapshot { get => m_BattlePausedSnapshot; set => m_BattlePausedSnapshot = value; }
    public AudioMixerSnapshot BattleSloMoSnapshot { get => m_BattleSloMoSnapshot; set => m_BattleSloMoSnapshot = value; }


    #endregion

    #region ------------- INIT -------------
    public override void Awake() {
        base.Awake();
    }
    #endregion

    #region ------------- VOLUME CONTROLLER -------------
    public void AdjustBgmVolume(float volume) {
        // One slider value drives both the BGM and the ambient mixer parameters.
        m_AudioMixer.SetFloat("BGMVolume", GetMixerVolume(volume));
        m_AudioMixer.SetFloat("AmbientVolume", GetMixerVolume(volume));
    }

    public void AdjustSfxVolume(float volume) {
        m_AudioMixer.SetFloat("SfxVolume", GetMixerVolume(volume));
    }

    /// <summary>
    /// Maps a slider value linearly to a mixer value: each 0.025 step adds 1, and 1.0 maps to 0. So
    /// 0.5 gives round(20 - 40) = -20, and 0.25 gives -30.
    /// </summary>
    private float GetMixerVolume(float audioSourceVolume) {
        float roundVolume;

        roundVolume = Mathf.Round(audioSourceVolume / 0.025f - 40);

        // Zero is special-cased to -80 instead of the formula's -40, so a zero slider sits far
        // below the lowest nonzero steps.
        if (audioSourceVolume == 0) {
            roundVolume = -80;
        }

        return roundVolume;
    }
    #endregion

    #region ------------- MUSIC -------------
    public void PlayBgm(AudioClip clip) {
        // Asking for the clip that is already loaded leaves playback running instead of restarting
        // the track.
        if(BgmSource.clip != clip) {
            BgmSource.clip = clip;
            BgmSource.Play();
        }
    }

    public void StopBgm() {
        BgmSource.Stop();
    }

    public void PlayMainMenuBgm() {
        var bgm = m_AudioData.GetMainMenuBgm();
        PlayBgm(bgm);
    }

    public void PlayWorldMapBgm() {
        var bgm = m_AudioData.GetWorldMapBgm();
        PlayBgm(bgm);
    }

    public void PlayNormalBattleBgm() {
        var bgm = m_AudioData.GetNormalBattleBgm();
        PlayBgm(bgm);
    }

    public void PlayEliteBattleBgm() {
        var bgm = m_AudioData.GetEliteBattleBgm();
        PlayBgm(bgm);
    }

    public void PlayBossBattleBgm() {
        var bgm = m_AudioData.GetBossBattleBgm();
        PlayBgm(bgm);
    }
    #endregion

    #region ------------- AMBIENT -------------
    public void PlayBattleAmbient() {
        PlayAmbient(m_AudioData.GetAmibent());
    }

    public void PlayAmbient(AudioClip ambient) {
        if (AmbientSource.clip != ambient) {
            AmbientSource.clip = ambient;
            AmbientSource.Play();
        }
    }

    public void StopAmbient() {
        AmbientSource.Stop();
    }
    #endregion

    #region ------------- SFX -------------
    public void PlaySfx(AudioClip audioClip, bool playOneShot = true, bool randomizePitch = false) {
        // A null or destroyed clip is ignored, and the pitch stays unchanged.
        if (audioClip) {
            // Pitch is written on every call, so a plain effect restores 1 after a randomized one.
            // The random pitch lies between 1 and 1.5 and also applies to one-shots, which use the
            // source's current pitch.
            SfxSource.pitch = randomizePitch ? Random.Range(1f, 1.5f) : 1f;

            if (playOneShot) {
                SfxSource.PlayOneShot(audioClip);
            } else {
                // Assigning the clip and calling Play replaces whatever clip the source was
                // playing. Such effects cut each other off instead of overlapping.
                SfxSource.clip = audioClip;
                SfxSource.Play();
            }
        }
    }
    #endregion

    #region ------------- UI -------------
    public void PlayConfirmButton() {
        PlaySfx(m_AudioData.ConfirmButtonSfx, playOneShot: false);
    }

    public void PlayCancelButton() {
        PlaySfx(m_AudioData.CancelButtonSfx, playOneShot: false);
    }

    public void PlayGenericButton() {
        PlaySfx(m_AudioData.GenericButtonSfx, playOneShot: false);
    }

    public void PlayOpenPanel() {
        PlaySfx(m_AudioData.OpenPanelSfx, playOneShot: false);
    }

    public void PlayLevelUpSfx() {
        PlaySfx(m_AudioData.LevelUpSfx, playOneShot: false);
    }

    public void PlayDiscardSfx() {
        PlaySfx(m_AudioData.DiscardSfx, playOneShot: false);
    }

    public void PlayUpdgradeSfx() {
        PlaySfx(m_AudioData.UpgradeSfx, playOneShot: false);
    }

    public void PlayBuySfx() {
        // This is the only UI sound here played as a one-shot, so rapid purchases layer instead of
        // restarting.
        PlaySfx(m_AudioData.BuySfx, playOneShot: true);
    }

    public void PlaySaveLoadSfx() {
        PlaySfx(m_AudioData.SaveLoadSfx, playOneShot: false);
    }

    public void PlaySFXVolumeChangeSfx() {
        PlaySfx(m_AudioData.SFXVolumeChangeSfx, playOneShot: false);
    }
    #endregion
}
