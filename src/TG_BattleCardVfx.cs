/*
 * Plays short pop-up effects on a battle card: a buff image that rises while fading out, and a
 * debuff image that drops while fading out. Each effect keeps its own sequence. Starting an effect
 * again first finishes the one still running, so its reset runs before the new animation begins.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

    public class TG_BattleCardVfx : MonoBehaviour
    {
        private Sequence m_BuffVfxSequence;
        private Sequence m_DebuffVfxSequence;

        [SerializeField] private Image m_BuffVfx;
        [SerializeField] private Image m_DebuffVfx;

        public void ShowBuffVfx()
        {
            if (m_BuffVfxSequence != null)
            {
                // Completing jumps the old sequence to its end and runs its OnComplete reset, so
                // the new animation starts from the rest position at full alpha instead of
                // mid-flight.
                if (m_BuffVfxSequence.IsActive() && !m_BuffVfxSequence.IsComplete())
                {
                    m_BuffVfxSequence.Complete();
                }
            }
            m_BuffVfx.gameObject.SetActive(true);
            m_BuffVfxSequence = DOTween.Sequence();
            m_BuffVfxSequence.Append(m_BuffVfx.transform.DOLocalMoveY(88,0.45f).SetEase(Ease.OutFlash));
            // The fade is joined at the start of the 0.45s rise but delayed 0.3s, so it runs
            // during the later part of the move and leaves the image invisible at the end.
            m_BuffVfxSequence.Join(DOTweenModuleUI.DOFade(m_BuffVfx, 0, 0.3f).SetDelay(0.3f));
            m_BuffVfxSequence.OnComplete((() =>
            {
                m_BuffVfx.gameObject.SetActive(false);
                // The image is reset to the origin, so the next play rises from 0 to 88 again.
                m_BuffVfx.transform.localPosition = new Vector3(0, 0, 0);
                m_BuffVfx.color = new Color(m_BuffVfx.color.r, m_BuffVfx.color.g,
                    m_BuffVfx.color.b, 1);
            }));
            m_BuffVfxSequence.Play();
        }

        public void ShowDebuffVfx()
        {
            if (m_DebuffVfxSequence != null)
            {
                if (m_DebuffVfxSequence.IsActive() && !m_DebuffVfxSequence.IsComplete())
                {
                    m_DebuffVfxSequence.Complete();
                }
            }
            
            m_DebuffVfx.gameObject.SetActive(true);
            m_DebuffVfxSequence = DOTween.Sequence();
            // This mirrors the buff effect in the other direction: the image rests at local Y 88,
            // which OnComplete restores, and falls to 0.
            m_DebuffVfxSequence.Append(m_DebuffVfx.transform.DOLocalMoveY(0,0.45f).SetEase(Ease.InFlash));
            m_DebuffVfxSequence.Join(DOTweenModuleUI.DOFade(m_DebuffVfx, 0, 0.3f).SetDelay(0.3f));
            m_DebuffVfxSequence.OnComplete((() =>
            {
                m_DebuffVfx.gameObject.SetActive(false);
                m_DebuffVfx.transform.localPosition = new Vector3(0, 88, 0);
                m_DebuffVfx.color = new Color(m_DebuffVfx.color.r, m_DebuffVfx.color.g,
                    m_DebuffVfx.color.b, 1);
            }));
            m_DebuffVfxSequence.Play();
        }
        
        
    }
