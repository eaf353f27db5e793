/*
 * Animates one battle status icon between an active look and an inactive look. Init sets the
 * colour instantly. PlayAnim tweens colour and scale, toggles an outline effect and, on
 * activation, plays a notification sound. One sequence field is shared by all calls, so a new call
 * first completes whatever animation is still running, whichever icon it belongs to.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

    public class TG_BattleIconNotif : MonoBehaviour
    {
        private Sequence m_IconUISequence;
        [SerializeField] private AudioClip m_NotifSfx;

        
        public void Init(Image icon, bool isInvoked)
        {
           
            if (isInvoked)
            {
                // A zero-duration tween applies the colour at once. The inactive case uses
                // Color.grey, which is lighter than the 0.2 grey that PlayAnim fades to.
                icon.DOColor(Color.white, 0);
            }
            else
            {
                icon.DOColor(Color.grey, 0);
            }
        }

        public void PlayAnim(Image icon, bool toActive)
        {
            
            // Unity's bool conversion also skips icons that have been destroyed.
            if (icon)
            {
                if (toActive)
                {
                    if (m_IconUISequence != null)
                    {
                        if (m_IconUISequence.IsActive() && !m_IconUISequence.IsComplete())
                        {
                            // Finishing with callbacks runs the old OnComplete. White is then
                            // forced on the icon passed in, so the new tween starts from a known
                            // colour.
                            m_IconUISequence.Complete(true);
                            icon.color = Color.white;
                        }
                    }
                    
                    MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_NotifSfx, true, false);
                    m_IconUISequence = DOTween.Sequence();
                    m_IconUISequence.Append(icon.DOColor(Color.white, 0.6f));
                    // Colour and scale run in parallel over 0.6s, growing the icon from its
                    // current scale to 1.3.
                    m_IconUISequence.Join(icon.transform.DOScale(new Vector3(1.3f,1.3f,1.3f), 0.6f));
                    m_IconUISequence.OnComplete((() =>
                    {
                        icon.color = Color.white;
                        icon.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                        _2dxFX_Outline outlineComponent = icon.GetComponent<_2dxFX_Outline>();
                        if (outlineComponent)
                        {
                            outlineComponent.enabled = true;
                        }
                    }));
                    m_IconUISequence.Play();
                }
                else
                {
                    if (m_IconUISequence != null)
                    {
                        if (m_IconUISequence.IsActive() && !m_IconUISequence.IsComplete())
                        {
                            m_IconUISequence.Complete(true);
                            icon.color = Color.grey;
                        }
                    }
                    m_IconUISequence = DOTween.Sequence();
                    // The outline is turned off as the first step, before the fade. Activation, by
                    // contrast, only turns it on after its tween ends.
                    m_IconUISequence.AppendCallback((() =>
                    {
                        _2dxFX_Outline outlineComponent = icon.GetComponent<_2dxFX_Outline>();
                        if (outlineComponent)
                        {
                            outlineComponent.enabled = false;
                        }
                    }));
                    m_IconUISequence.Append(icon.DOColor(new Color(0.2f,0.2f,0.2f,1f), 0.6f));
                    m_IconUISequence.Join(icon.transform.DOScale(new Vector3(1f,1f,1f), 0.6f));
                    m_IconUISequence.OnComplete((() =>
                    {
                        // Final values are set here, so a finished or force-completed sequence
                        // leaves the icon dark grey at scale 1.
                        icon.color = new Color(0.2f,0.2f,0.2f,1f);
                        icon.transform.localScale = new Vector3(1f, 1f, 1f);
                    }));
                    m_IconUISequence.Play();
                }
            }
        }
    }
