/*
 * Spell effect asset that summons one configured squad at the targeted point. It lifts the point
 * slightly, and snaps it to the center of its grid cell when the asset asks for that or the squad
 * holds tower units. Its radius comes from the squad's average attack range, not from the stored
 * radius.
 */
using UnityEngine;
using DG.Tweening;
using Rensarex.FFT.LevelEditor;

[CreateAssetMenu(fileName = "SpawnSquads", menuName = "Data/Spell/Effect/SpawnSquads")]
public class TG_SO_SE_SpawnSquads : TG_SO_SpellEffect
{
    [SerializeField] protected TG_SO_SquadData m_SquadData;
    [SerializeField] protected bool            m_IsPlayerSquad;
    [SerializeField] protected bool            m_SnapToCenterOfGrid;

    public override void InvokeEffect(Vector3 spawnPoint)
    {
        // Only x and z are taken from the cell center below, so this small lift survives the
        // snapping.
        spawnPoint.y += 0.1f;

        if (m_SnapToCenterOfGrid || m_SquadData.IsContainTowerUnits())
        {
            TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();

            int gridIndex = TG_GridHelper.WorldPosToGridIndex(spawnPoint, mapData.MapWidthX, mapData.GridSize);
            Vector3 gridCenter = TG_GridHelper.IndexToWorldlPos(gridIndex, mapData.MapWidthX, mapData.GridSize);

            spawnPoint = new Vector3(gridCenter.x, spawnPoint.y, gridCenter.z);
        }
        MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Free(m_SquadData, spawnPoint, m_IsPlayerSquad);
    }

    public override void MarkTargetsInRadius(Vector3 spellPos)
    {
    }

    public virtual TG_SO_SquadData GetSquadData() { return m_SquadData; }

    public override float GetRadius()
    {
        // Range is summed as range times count per member, so dividing by the member count gives
        // an average; e.g. 3 units of range 5 and 2 of range 1 give 17 / 5 = 3.4.
        float radius = m_SquadData.GetTotalAttackRange();
        float memberCount = m_SquadData.GetMemberCount();
        return radius / memberCount;
    }
}
