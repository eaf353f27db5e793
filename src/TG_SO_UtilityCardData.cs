/*
 * Utility card data with upgrade links: the cards it upgrades from, and the cards it can become.
 * GetUpgradeChoices returns null for a card that has no upgrade choices.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "UtilityCardData", menuName = "Data/Utility/Container")]
public class TG_SO_UtilityCardData : TG_SO_CardData
{
    [BoxGroup("UtilityData/UTILITY TREES")]
    [SerializeField]
    [ListDrawerSettings(ListElementLabelName = "m_CardName")]
    private List<TG_SO_UtilityCardData> m_UtilityUpgradeFrom = new List<TG_SO_UtilityCardData>();

    [BoxGroup("UtilityData/UTILITY TREES")]
    [SerializeField]
    [ListDrawerSettings(ListElementLabelName = "m_CardName")]
    private List<TG_SO_UtilityCardData> m_UtilityUpgradeChoiceData = new List<TG_SO_UtilityCardData>();

    public List<TG_SO_UtilityCardData> UtilityUpgradeFrom       { get => m_UtilityUpgradeFrom;       set => m_UtilityUpgradeFrom = value; }
    public List<TG_SO_UtilityCardData> UtilityUpgradeChoiceData { get => m_UtilityUpgradeChoiceData; set => m_UtilityUpgradeChoiceData = value; }

    public List<TG_SO_UtilityCardData> GetUpgradeChoices()
    {
        // Callers must test for null, not for an empty list. The list returned is the asset's own
        // list, so changing it changes the card data.
        if (UtilityUpgradeChoiceData.Count <= 0)
            return null;
        return UtilityUpgradeChoiceData;
    }
}
