/*
 * Relic effect that adds a fixed mana amount to the player's battle resources on start and again
 * on each update; OnEnd does nothing, so gained mana stays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GainMana", menuName = "Data/Relic/Effect/GainMana")]
public class TG_SO_RE_GainMana : TG_SO_RelicEffect
{
    [SerializeField]
    private int m_Value;
    [SerializeField]
    private TG_SO_BattleResources m_PlayerBattleResource;

    public override void OnStart(TG_RelicController relicController)
    {
        m_PlayerBattleResource.AddMana(m_Value);
    }
    public override void OnUpdate(TG_RelicController relicController)
    {
        m_PlayerBattleResource.AddMana(m_Value);
    }

    public override void OnEnd(TG_RelicController relicController)
    {
    }
}
