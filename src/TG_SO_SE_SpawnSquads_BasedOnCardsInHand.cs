/*
 * Summons the configured squad several times: once per matching card in the player's hand, times a
 * multiplier. The spawns are spaced 0.3 seconds apart on a DOTween sequence, so they happen after
 * InvokeEffect returns.
 */
using UnityEngine;
using DG.Tweening;
using Rensarex.FFT.LevelEditor;

[CreateAssetMenu(fileName = "SpawnSquads_BasedOnCardsInHand", menuName = "Data/Spell/Effect/SpawnSquads_BasedOnCardsInHand")]
public class TG_SO_SE_SpawnSquads_BasedOnCardsInHand : TG_SO_SE_SpawnSquads
{
    [SerializeField] private TG_CardType m_CardType;
    [SerializeField] private int         m_SquadCountMultiplier;

    public override void InvokeEffect(Vector3 spawnPoint)
    {
        spawnPoint.y += 0.1f;

        int countOfCards = TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, m_CardType).Count;
        // e.g. 2 matching cards with a multiplier of 3 give 6 spawns at 0, 0.3, 0.6, 0.9, 1.2 and
        // 1.5 seconds; no matching cards or a zero multiplier give an empty sequence, so nothing
        // spawns.
        int amountToSpawn = countOfCards * m_SquadCountMultiplier;

        Sequence sequence = DOTween.Sequence();
        for(int i =0; i < amountToSpawn; ++i)
        {
            // Every callback captures the same spawnPoint variable, so once the first callback
            // snaps it, the later ones start from the snapped point; the active map is read when
            // each callback runs.
            sequence.AppendCallback(() =>
            {
                if (m_SnapToCenterOfGrid || m_SquadData.IsContainTowerUnits())
                {
                    TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();

                    int gridIndex = TG_GridHelper.WorldPosToGridIndex(spawnPoint, mapData.MapWidthX, mapData.GridSize);
                    Vector3 gridCenter = TG_GridHelper.IndexToWorldlPos(gridIndex, mapData.MapWidthX, mapData.GridSize);

                    spawnPoint = new Vector3(gridCenter.x, spawnPoint.y, gridCenter.z);
                }
                MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Free(m_SquadData, spawnPoint, m_IsPlayerSquad);
            });
            sequence.AppendInterval(0.3f);
        }
        sequence.Play();
    }

    public override void MarkTargetsInRadius(Vector3 spellPos)
    {
        
    }
}
