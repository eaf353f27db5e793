/*
 * Relic condition asset that holds only while the controller's captured village count equals
 * m_CapturedAmount exactly, not when it is above it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EveryVillagesCaptured", menuName = "Data/Relic/Condition/EveryVillagesCaptured")]
public class TG_SO_RC_EveryVillagesCaptured : TG_SO_RelicCondition
{
    [SerializeField] private int m_CapturedAmount;
    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        if (relicController.CapturedVillages == m_CapturedAmount) return true;
        return false;
    }
}
