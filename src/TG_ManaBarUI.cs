/*
 * Tints a bar image with one of two inspector colors: the active color when SetStatus gets true,
 * and the inactive one otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

// NOTE : This Class is obsolete. It's modified as ConstructionBarUI
[System.Obsolete]
public class TG_ManaBarUI : MonoBehaviour
{
    [SerializeField] Image m_BarImage;
    [SerializeField] Color m_ActiveColor;
    [SerializeField] Color m_NonActiveColor;

    public void SetStatus(bool value)
    {
        if (value)
        {
            m_BarImage.color = m_ActiveColor;
        }
        else
        {
            m_BarImage.color = m_NonActiveColor;
        }
    }
}
