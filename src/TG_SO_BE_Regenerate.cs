/*
 * A buff effect that restores a fixed amount of health on every update tick and does nothing on
 * start or end.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Regenerate", menuName = "Data/Buff/Effect/Regenerate")]
public class TG_SO_BE_Regenerate : TG_SO_BuffEffect
{
    [SerializeField]
    private int m_HealOvertime;

    public override void StartEffect(TG_Unit unit)
    {

    }

    public override void UpdateEffect(TG_Unit unit)
    {
        unit.RestoreHealth(m_HealOvertime);
    }

    public override void EndEffect(TG_Unit unit)
    {
        
    }
}
