/*
 * Shows one battle objective row: Init sets the upper-cased text and collapses the background to
 * zero width, and ShowSequence returns the tween that grows it back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_BattleObjectiveInfo : MonoBehaviour
{
    [SerializeField] Image m_BG = null;
    [SerializeField] Text m_ObjectiveText = null;

    public void Init(TG_SO_BattleObjective battleObjective)
    {
        m_ObjectiveText.text = battleObjective.ObjectiveDesc.ToUpper();
        // Height and depth stay at 1, so only the width is collapsed; ShowSequence restores it
        // over 0.3 seconds with an overshoot ease.
        m_BG.rectTransform.localScale = new Vector3(0, 1, 1);
    }

    // wrapper for null objectiveList
    public void Init()
    {
        m_ObjectiveText.text = "Sorry, on of our minion forget to assign battle objective(s) :(";
        m_BG.rectTransform.localScale = new Vector3(0, 1, 1);
    }

    public Sequence ShowSequence()
    {
        var seq = DOTween.Sequence();
        seq.Append(m_BG.rectTransform.DOScaleX(1f, 0.3f).SetEase(Ease.OutBack));
        return seq;
    }
}
