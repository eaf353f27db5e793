/*
 * Animates a pooled piece of text that rises and fades. `Init` activates the object, places it at
 * a random horizontal offset, tweens its Y to a random height, fades it out over 0.3 s and finally
 * deactivates it. Deactivation frees it for reuse by `TG_ObjectPooler`, which hands out inactive
 * objects.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class TG_FloatingText : MonoBehaviour
{
    [SerializeField] private RectTransform m_MyRectTransform;
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private TextMeshProUGUI m_Text;

    [SerializeField] private TG_MinMax m_StartPosX = new TG_MinMax(-30, 0);
    private float m_ChoosenStartPosX = 0;
    [SerializeField] private float m_StartPosY = 0;
    [SerializeField] private TG_MinMax m_EndPosY = new TG_MinMax(20, 30);
    private float m_EndChoosenPosY;
    [SerializeField] private float m_FloatDuration = 60f;

    private void Awake()
    {
        // Overrides any inspector value with the component on this object.
        m_MyRectTransform = GetComponent<RectTransform>();
    }

    public void Init(string content)
    {
        gameObject.SetActive(true);

        m_Text.text = content;
        // A zero-duration fade snaps alpha back to fully visible, since a previous use ended at
        // alpha 0.
        m_CanvasGroup.DOFade(1, 0);

        // With the default range, X is picked between -30 and 0, and the end Y between 20 and 30.
        m_ChoosenStartPosX = m_StartPosX.GetRandomValue();
        Vector3 startPos = new Vector3(m_ChoosenStartPosX, m_StartPosY, 0);
        m_MyRectTransform.anchoredPosition3D = startPos;

        m_EndChoosenPosY = m_EndPosY.GetRandomValue();

        Sequence sequence = DOTween.Sequence();
        sequence.stringId = "TG_FloatingText";
        sequence.SetAutoKill();
        // The duration is in seconds, 60 by default unless the inspector changes it; the fade
        // starts only after the rise finishes.
        sequence.Append(m_MyRectTransform.DOAnchorPosY(m_EndChoosenPosY, m_FloatDuration));
        sequence.Append(m_CanvasGroup.DOFade(0, 0.3f));
        sequence.OnComplete(() =>
        {
            // Skips deactivation if the object was destroyed while the tween ran.
            if (gameObject)
            {
                gameObject.SetActive(false);
            }
        });
        sequence.Play();
    }

}
