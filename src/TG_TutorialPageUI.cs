/*
 * Shows one tutorial page and slides it sideways when paging. ChangeContent sets the image and the
 * localized text, and falls back to the data's own text when the translation comes back empty.
 * SetPageVisibility slides the page in from one side, or out to the other, by its own width;
 * without animation it snaps the page to the centre.
 */
using UnityEngine;
using UnityEngine.UI;
using Rensarex.FFT.LevelEditor;
using DG.Tweening;

public class TG_TutorialPageUI : MonoBehaviour
{
    [SerializeField] private Image m_TutorialImage;
    [SerializeField] private Text m_TutorialText;

    private float m_Width;

    private void Awake()
    {
        m_Width = gameObject.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void ChangeContent(TG_BattleTutorialData data)
    {
        m_TutorialImage.sprite = data.m_TutorialSprite;

        var txt = TG_Localizer.GetTranslation(data.m_LocalizationID, "");
        if (txt == null || txt == "" || txt == string.Empty)
            txt = data.m_TutorialText;

        m_TutorialText.text = txt;
    }

    public void SetPageVisibility(bool visible, int pageDirection, bool animate = true)
    {
        // If Awake read a width of 0, the width is read again here, so slides use the real width.
        if(m_Width == 0f)
            m_Width = gameObject.GetComponent<RectTransform>().sizeDelta.x;

        if (animate)
        {
            var seq = DOTween.Sequence();
            if (visible)
            {
                // Example: with a width of 800 and a direction of 1, the page jumps to x 800,
                // activates, then slides to 0 in 0.3 seconds; a zero or negative direction starts
                // at -800 instead.
                if (pageDirection > 0)
                {
                    seq.Append(transform.DOLocalMoveX(m_Width, 0f));
                    // Call showing here
                    seq.AppendCallback(() => 
                    {
                        gameObject.SetActive(true);
                    });
                    seq.Append(transform.DOLocalMoveX(0f, 0.3f));
                }
                else
                {
                    seq.Append(transform.DOLocalMoveX(-m_Width, 0f));
                    // Call showing here
                    seq.AppendCallback(() => 
                    {
                        gameObject.SetActive(true);
                    });
                    seq.Append(transform.DOLocalMoveX(0f, 0.3f));
                }
            }
            else
            {
                // With a positive direction the page leaves to the left (-width), while the shown
                // page enters from the right, so both move the same way. The page is deactivated
                // only after its slide ends.
                if (pageDirection > 0)
                {
                    seq.Append(transform.DOLocalMoveX(-m_Width, 0.3f));
                    // Call hiding here
                    seq.AppendCallback(() => 
                    {
                        gameObject.SetActive(false);
                    });
                }
                else
                {
                    seq.Append(transform.DOLocalMoveX(m_Width, 0.3f));
                    // Call hiding here
                    seq.AppendCallback(() => 
                    {
                        gameObject.SetActive(false);
                    });
                }
            }
            seq.Play();
        }
        else
        {
            transform.localPosition = Vector3.zero;
            gameObject.SetActive(visible);
        }
    }
}
