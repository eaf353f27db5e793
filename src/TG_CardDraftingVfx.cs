/*
 * Plays a pooled effect for card drafting that flies from a start position to an end position
 * while it scales, with a sound played at launch. Awake pools one instance of the prefab under
 * this transform. Each PlayDraftCardVfx overload takes an object from the pooler, activates and
 * places it, and then runs a DOTween sequence in which move and scale run together. On completion
 * the sequence invokes the optional callback and deactivates the object. The overloads differ only
 * in whether the start point, end point and durations come from serialized fields or from
 * arguments. The overload that takes durations applies no speed multiplier.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using UnityEngine;

public class TG_CardDraftingVfx : MonoBehaviour
{
    // --------------------------------------------
    // 1. EFFECT SPECIFIC
    // --------------------------------------------

    #region Effect Specific
    [Header("Card Effect")]
    [AssetsOnly, SerializeField] GameObject m_CardDraftingVfxPrefab;

    /// <summary>
    /// Created by the field initializer, so VfxPooler is already usable when Awake runs.
    /// </summary>
    TG_ObjectPooler m_CardDraftingVfxPooler = new TG_ObjectPooler();
    public TG_ObjectPooler VfxPooler
    {
        get => m_CardDraftingVfxPooler;
        private set
        {
            m_CardDraftingVfxPooler = value;
        }
    }
    #endregion

    // --------------------------------------------
    // 2. ANIM PARAMETERS
    // --------------------------------------------

    #region Anim Parameter

    [Header("Anim Parameter")]
    [SerializeField] bool m_UseStartPointRef;
    /// <summary>
    /// Read by the first overload as the fixed start position. ShowIf only affects the inspector,
    /// and the code never reads m_UseStartPointRef.
    /// </summary>
    [SerializeField, ShowIf("m_UseStartPointRef", true)] Transform m_startPoint;

    [SerializeField]
    bool m_UseEndPointRef;
    /// <summary>
    /// Used as the destination by the first two overloads, whatever the value of m_UseEndPointRef.
    /// </summary>
    [SerializeField, ShowIf("m_UseEndPointRef", true)] Transform m_endPoint;

    /// <summary>
    /// Default durations in seconds. Because the scale tween is joined, the sequence lasts as long
    /// as the longer of the two, before the speed multiplier applies.
    /// </summary>
    [SerializeField] float m_MoveDuration = 0.6f;
    [SerializeField] float m_ScaleDuration = 0.6f;
    #endregion

    // --------------------------------------------
    // 3. SFX
    // --------------------------------------------

    #region SFX  
    [Header("Sfx")]
    [SerializeField] AudioClip m_Sfx;
    #endregion

    // --------------------------------------------
    // 4. UNITY SPECIFIC FUNCTION
    // --------------------------------------------
    #region Unity Specific Function

    private void Awake()
    {
        // Pools a single instance up front under this transform.
        VfxPooler.PoolObject(m_CardDraftingVfxPrefab, transform, 1);
    }

    #endregion
    // --------------------------------------------
    // 5. PLAY DRAFT CARD ANIM
    // --------------------------------------------
    #region Anim

    public void PlayDraftCardVfx(Vector3 startScale, Vector3 endScale, float draftingAnimSpeedMultiplier, Action draftingOnCompleteAct = null)
    {
        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_Sfx);
        // The pooled object is reused across calls, and its position and scale are reset below
        // before each run.
        var draftingEffect = VfxPooler.GetPooledObject();
        draftingEffect.SetActive(true);

        draftingEffect.transform.position = m_startPoint.position;
        draftingEffect.transform.localScale = startScale;

        var seq = DOTween.Sequence();
        seq.stringId = "drafting sequence";
        seq.Append(draftingEffect.transform.DOMove(m_endPoint.position, m_MoveDuration)); 
        // Join starts the scale tween at the same moment as the move instead of after it.
        seq.Join(draftingEffect.transform.DOScale(endScale, m_ScaleDuration));

        // The caller's callback runs first, and then the effect object is deactivated.
        seq.OnComplete(() =>
        {
            draftingOnCompleteAct?.Invoke();
            draftingEffect.gameObject.SetActive(false);
        });
        // Auto-kill disposes of the sequence once it completes, so each call builds a new one.
        seq.SetAutoKill(true);
        // The multiplier scales playback speed. With 2, the default 0.6 s tweens finish in 0.3 s.
        // With 0 the sequence would not advance and the callback would not fire.
        seq.timeScale *= draftingAnimSpeedMultiplier;
        seq.Play();
    }

    //set outside start point
    public void PlayDraftCardVfx(Vector3 overrideStartPos , Vector3 startScale, Vector3 endScale,float draftingAnimSpeedMultiplier, Action draftingOnCompleteAct = null)
    {
        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_Sfx);
        var draftingEffect = VfxPooler.GetPooledObject();
        draftingEffect.SetActive(true);

        // The caller's position replaces m_startPoint, while the destination is still m_endPoint.
        draftingEffect.transform.position = overrideStartPos;
        draftingEffect.transform.localScale = startScale;

        var seq = DOTween.Sequence();
        seq.stringId = "drafting sequence";
        seq.Append(draftingEffect.transform.DOMove(m_endPoint.position, m_MoveDuration));
        seq.Join(draftingEffect.transform.DOScale(endScale, m_ScaleDuration));

        seq.OnComplete(() =>
        {
            draftingOnCompleteAct?.Invoke();
            draftingEffect.gameObject.SetActive(false);
        });
        seq.SetAutoKill(true);
        seq.timeScale *= draftingAnimSpeedMultiplier;
        seq.Play();
    }

    //set outside start and end point
    public void PlayDraftCardVfx(Vector3 overrideStartPos, Vector3 overrideEndPos , Vector3 startScale, Vector3 endScale, float draftingAnimSpeedMultiplier, Action draftingOnCompleteAct = null)
    {
        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_Sfx);
        var draftingEffect = VfxPooler.GetPooledObject();
        draftingEffect.SetActive(true);

        draftingEffect.transform.position = overrideStartPos;
        draftingEffect.transform.localScale = startScale;

        var seq = DOTween.Sequence();
        seq.stringId = "drafting sequence";
        // Both ends come from the arguments, and only the durations still come from the serialized
        // fields.
        seq.Append(draftingEffect.transform.DOMove(overrideEndPos, m_MoveDuration));
        seq.Join(draftingEffect.transform.DOScale(endScale, m_ScaleDuration));

        seq.OnComplete(() =>
        {
            draftingOnCompleteAct?.Invoke();
            draftingEffect.gameObject.SetActive(false);
        });
        seq.SetAutoKill(true); 
        seq.timeScale *= draftingAnimSpeedMultiplier;
        seq.Play();
    }

    //override everything
    public void PlayDraftCardVfx(Vector3 overrideStartPos, Vector3 overrideEndPos, Vector3 startScale, Vector3 endScale, float overrideMoveDuration, float overrideScaleDuration , Action draftingOnCompleteAct = null)
    {
        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_Sfx);
        var draftingEffect = VfxPooler.GetPooledObject();
        draftingEffect.SetActive(true);

        draftingEffect.transform.position = overrideStartPos;
        draftingEffect.transform.localScale = startScale;

        var seq = DOTween.Sequence();
        seq.stringId = "drafting sequence";
        // Durations come from the arguments, and unlike the other overloads, timeScale is left at
        // its default.
        seq.Append(draftingEffect.transform.DOMove(overrideEndPos, overrideMoveDuration));
        seq.Join(draftingEffect.transform.DOScale(endScale, overrideScaleDuration));

        seq.OnComplete(() =>
        {
            draftingOnCompleteAct?.Invoke();
            draftingEffect.gameObject.SetActive(false);
        });
        seq.SetAutoKill(true);
        seq.Play();
    }
    #endregion

}
