/*
 * Fills a pooled text tooltip's title, description and optional flavor line from
 * TG_TooltipTextContent and activates it; the flavor line is switched off when the flavor is an
 * empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_TooltipTextUI : TG_TooltipUI
{
    [SerializeField] private Text m_TitleText = null;
    [SerializeField] private Text m_DescText = null;
    [SerializeField] private Text m_FlavorText = null;
    public void Show(TG_TooltipTextContent tooltipContent)
    {
        gameObject.SetActive(true);

        m_TitleText.text = tooltipContent.title;
        m_DescText.text = tooltipContent.desc;
        if (tooltipContent.flavor == "")
        {
            m_FlavorText.gameObject.SetActive(false);
        }
        else
        {
            m_FlavorText.gameObject.SetActive(true);
            m_FlavorText.text = tooltipContent.flavor;
        }
    }
}
