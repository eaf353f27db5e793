/*
 * A card effect that adds a set amount of mana to the assigned battle resources asset and fills
 * the mana-amount placeholder in its description.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GainMana", menuName = "Data/Card/Effect/GainMana", order = 7)]
public class TG_SO_CE_GainMana : TG_SO_CardEffect
{
    [SerializeField]
    private TG_CardType m_CardType;

    [SerializeField]
    private int m_ManaAmount;

    [SerializeField]
    private TG_SO_BattleResources m_BattleResource;

    protected int ManaAmount { get => m_ManaAmount; set => m_ManaAmount = value; }

    public override void Activate()
    {
        // Throws if no battle resources asset is assigned in the inspector.
        m_BattleResource.AddMana(m_ManaAmount);
    }

    public override string ProcessDescription(string description)
    {
        return description.Replace("[MANA_AMOUNT]", ManaAmount.ToString());
    }
}
