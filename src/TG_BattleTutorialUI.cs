/*
 * Shows a paged battle tutorial. Show builds one page object per tutorial data entry, activates
 * the panel and marks the tutorial active. The prev and next buttons step through the pages with
 * wrap-around, and the finish button fades the UI out. IsActive lets other code poll whether the
 * tutorial is open; the flag clears as soon as finish is pressed, before the fades end.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_BattleTutorialUI : MonoBehaviour {
    [SerializeField] private TG_SO_BattleTutorialData m_BattleTutorialSettings;

    [SerializeField] private GameObject m_MainPanel;
    [SerializeField] private List<TG_TutorialPageUI> m_PageUIList = new List<TG_TutorialPageUI>();
    [SerializeField] private GameObject m_PageUIPrefab;
    [SerializeField] private Transform m_PageUIHolder;

    private int m_CurrentPageIndex;

    [SerializeField] private Button m_PrevButton;
    [SerializeField] private Button m_NextButton;
    [SerializeField] private Button m_FinishButton;
    [SerializeField] private Text m_PageText;

    [SerializeField] private Image m_OverlayImage;
    [SerializeField] private float m_TweenTime = 0.3f;

    [SerializeField] private CanvasGroup m_CanvasGroup;

    private bool m_IsTutorialActive = false;

    private void Awake() {
        m_NextButton.onClick.AddListener(() => {
            _ChangePage(1);
        });
        m_PrevButton.onClick.AddListener(() => {
            _ChangePage(-1);
        });
        m_FinishButton.onClick.AddListener(_FinishTutorial);
    }

    public void Show() {
        Init(m_BattleTutorialSettings.TutorialDataList);

        gameObject.SetActive(true);
        m_IsTutorialActive = true;
    }

    public bool IsActive() {
        return m_IsTutorialActive;
    }

    /// <summary>
    /// Pages are appended to m_PageUIList. Index 0 must exist afterwards, or the first-page call
    /// throws.
    /// </summary>
    private void Init(List<TG_BattleTutorialData> dataList) {
        for (int i = 0; i < dataList.Count; i++) {
            GameObject spawnedPage = Instantiate(m_PageUIPrefab, m_PageUIHolder, false);
            spawnedPage.SetActive(false);

            TG_TutorialPageUI tutorialPageUI = spawnedPage.GetComponent<TG_TutorialPageUI>();
            tutorialPageUI.ChangeContent(dataList[i]);
            m_PageUIList.Add(tutorialPageUI);
        }

        m_PageUIList[0].SetPageVisibility(true, 1, true);
        m_CurrentPageIndex = 0;
        m_PageText.text = (m_CurrentPageIndex + 1).ToString() + " / " + m_PageUIList.Count.ToString();

    }

    private void _ChangePage(int pageDirection) {
        m_PageUIList[m_CurrentPageIndex].SetPageVisibility(false, pageDirection, true);
        // Wraps in both directions. With 3 pages, 2 + 1 gives 3 % 3 = 0. 0 - 1 gives -1, because
        // the C# remainder keeps the sign, so the index is set to the last page, 2.
        m_CurrentPageIndex = (m_CurrentPageIndex + pageDirection) % m_PageUIList.Count;
        if (m_CurrentPageIndex < 0) {
            m_CurrentPageIndex = m_PageUIList.Count - 1;
        }
        m_PageUIList[m_CurrentPageIndex].SetPageVisibility(true, pageDirection, true);
        m_PageText.text = (m_CurrentPageIndex + 1).ToString() + " / " + m_PageUIList.Count.ToString();
    }

    private void _FinishTutorial() {
        m_IsTutorialActive = false;

        m_OverlayImage.gameObject.SetActive(true);
        // The overlay fades in over m_TweenTime, and the main panel hides once it is opaque. The
        // canvas fade starts after twice that delay. With 0.3, the panel hides at 0.3 s and the
        // object turns off at 0.9 s.
        m_OverlayImage.DOFade(1, m_TweenTime).OnComplete(() => {
            m_MainPanel.SetActive(false);
        });

        m_CanvasGroup.DOFade(0, m_TweenTime).SetDelay(m_TweenTime * 2).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}
