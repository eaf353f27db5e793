/*
 * Holds inspector-assigned references to the visual parts of one card, such as the frame, icon,
 * texts, rarity, type marker and disabled overlay. It exposes them through getters for code that
 * fills in or styles the card.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_CardComponents : MonoBehaviour
{
    [SerializeField] GameObject m_MainPanel;
    [SerializeField] Image m_CardFrame;
    [SerializeField] GameObject m_Highlighter;
    /// <summary>
    /// Typed as `MaskableGraphic`, so either an `Image` or a `RawImage` can serve as the icon.
    /// </summary>
    [SerializeField] MaskableGraphic m_CardIcon;
    [SerializeField] Text m_DescText;
    [SerializeField] Text m_NameText;
    [SerializeField] Image m_CardRarity;
    [SerializeField] GameObject m_CardType;
    [SerializeField] Text m_CostText;
    [SerializeField] GameObject m_DisabledImage;

    [SerializeField] Selectable m_SelectableComp;

    /// <summary>
    /// These setters are private, so outside code can read the parts but cannot swap them; they
    /// change only through the serialized fields.
    /// </summary>
    public GameObject MainPanel { get => m_MainPanel; private set => m_MainPanel = value; }
    public Image CardFrame { get => m_CardFrame; private set => m_CardFrame = value; }
    public GameObject Highlighter { get => m_Highlighter; private set => m_Highlighter = value; }
    public MaskableGraphic CardIcon { get => m_CardIcon; private set => m_CardIcon = value; }
    public Text DescText { get => m_DescText; private set => m_DescText = value; }
    public Text NameText { get => m_NameText; private set => m_NameText = value; }
    public Image CardRarity { get => m_CardRarity; private set => m_CardRarity = value; }
    public GameObject CardType { get => m_CardType; private set => m_CardType = value; }
    public Text CostText { get => m_CostText; private set => m_CostText = value; }
    public GameObject DisabledImage { get => m_DisabledImage; private set => m_DisabledImage = value; }
    /// <summary>
    /// Unlike the other parts, the selectable component can be replaced from outside.
    /// </summary>
    public Selectable SelectableComp { get => m_SelectableComp; set => m_SelectableComp = value; }
}
