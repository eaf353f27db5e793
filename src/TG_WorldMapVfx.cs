/*
 * Plays a pooled health-gain effect on the world map that moves between two given positions while
 * it scales. Its sound plays only when the effect arrives. Start pools one instance of the prefab
 * under this transform. PlayGetHealthVfx takes that instance from the pooler, places and activates
 * it, and runs the move and scale together in a DOTween sequence. On completion it invokes the
 * callback, plays the sound and deactivates the object.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using UnityEngine;

public class TG_WorldMapVfx : MonoBehaviour
{
    // --------------------------------------------
    // 1. HEALTH VFX
    // --------------------------------------------

    #region Heal Effect Specific
    [Header("Effect")]
    [AssetsOnly, SerializeField] GameObject m_GetHealthVfxPrefab;

    TG_ObjectPooler m_GetHealthVfxPooler = new TG_ObjectPooler();
    public TG_ObjectPooler VfxPooler
    {
        get => m_GetHealthVfxPooler;
        private set
        {
            m_GetHealthVfxPooler = value;
        }
    }
    #endregion

    // --------------------------------------------
    // 2. Anim Parameters
    // --------------------------------------------

    #region Anim Parameter

    [Header("Anim Parameter")]
    [SerializeField] bool m_UseStartPointRef;
    [SerializeField, ShowIf("m_UseStartPointRef", true)] Transform m_startPoint;

    [SerializeField]
    bool m_UseEndPointRef;
    [SerializeField, ShowIf("m_UseEndPointRef", true)] Transform m_endPoint;
    #endregion

    // --------------------------------------------
    // 3. SFX REFERENCE
    // --------------------------------------------
    #region SFX Reference
    [Header("Sfx")]
    [SerializeField] AudioClip m_GetHealthSfx;
    #endregion

    // --------------------------------------------
    // 3. Anim Parameters
    // --------------------------------------------

    #region Anim Parameter
    [SerializeField] float m_MoveDuration = 0.6f;
    /// <summary>
    /// Durations in seconds, and the joined tweens end together only when these two are equal.
    /// </summary>
    [SerializeField] float m_ScaleDuration = 0.6f;
    #endregion

    // --------------------------------------------
    // 4. UNITY SPECIFIC FUNCTION
    // --------------------------------------------

    #region Unity Specific Function

    private void Start()
    {
        // Pooling happens in Start, so here it runs after every Awake.
        VfxPooler.PoolObject(m_GetHealthVfxPrefab, transform, 1);
    }

    #endregion
    // --------------------------------------------
    // 5. PLAY GET HEALTH ANIM
    // --------------------------------------------
    #region Anim

    public void PlayGetHealthVfx(Vector3 overrideStartPos, Vector3 overrideEndPos, Vector3 startScale, Vector3 endScale, float animSpeedMultiplier, Action draftingOnCompleteAct)
    {
        var getHealthEffect = VfxPooler.GetPooledObject();
        getHealthEffect.SetActive(true);

        getHealthEffect.transform.position = overrideStartPos;
        getHealthEffect.transform.localScale = startScale;

        var seq = DOTween.Sequence();
        seq.stringId = "get health effect sequence";
        // Both ends come from the arguments, and only the durations come from the serialized
        // fields.
        seq.Append(getHealthEffect.transform.DOMove(overrideEndPos, m_MoveDuration));
        seq.Join(getHealthEffect.transform.DOScale(endScale, m_ScaleDuration));

        // Order on arrival is the callback, then the sound, then hiding the effect.
        seq.OnComplete(() =>
        {
            draftingOnCompleteAct?.Invoke();
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_GetHealthSfx);
            getHealthEffect.gameObject.SetActive(false);
        });
        seq.SetAutoKill(true);
        // A multiplier of 0.5 stretches the default 0.6 s tweens to 1.2 s.
        seq.timeScale *= animSpeedMultiplier;
        seq.Play();
    }
    #endregion

}
