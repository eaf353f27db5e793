/*
 * Keeps only the boss's ID, copied from a boss asset, in serializable form.
 */
using Sirenix.OdinInspector;

[System.Serializable]
public class TG_NodeBossData
{
    public string BossId = default;

    public void AssignBossData(TG_SO_Boss bossData)
    {
        BossId = bossData.BossID;
    }
}
