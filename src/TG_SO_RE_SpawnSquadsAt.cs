/*
 * Relic effect asset that spawns one summoned squad at a randomly chosen building. Start and each
 * update gather every building of m_BuildingType from all listed runtime sets, drop null entries
 * and pick one uniformly. The TG_SquadManager singleton then spawns m_SquadData there for the
 * player or the enemy side. End does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="SpawnSquadsAt",menuName ="Data/Relic/Effect/SpawnSquadsAt")]
public class TG_SO_RE_SpawnSquadsAt : TG_SO_RelicEffect
{
    [SerializeField] private List<TG_SO_BuildingRuntimeSets> m_BuildingRuntimeSetsList = new List<TG_SO_BuildingRuntimeSets>();
    [SerializeField] private TG_SO_SquadData m_SquadData = default;
    [SerializeField] private bool m_IsPlayerSquad = default;
    [SerializeField] private TG_BuildingType m_BuildingType = default;

    public override void OnStart(TG_RelicController relicController)
    {
        List<TG_Building> _buildingList = new List<TG_Building>();
        for (int i = 0; i < m_BuildingRuntimeSetsList.Count; i++)
        {
            TG_SO_BuildingRuntimeSets _buildingRuntimeSets = m_BuildingRuntimeSetsList[i];
            // Each set's result is appended into a local list, so the null removals below touch
            // only that local list.
            _buildingList.AddRange(new List<TG_Building>(_buildingRuntimeSets.GetBuildingsByType(m_BuildingType)));
        }
        // Backward iteration keeps indices valid while nulls are removed.
        for (int i = _buildingList.Count - 1; i >= 0; i--)
        {
            if (_buildingList[i] == null) { _buildingList.RemoveAt(i); }
        }
        if (_buildingList != null && _buildingList.Count > 0)
        {
            // Integer Random.Range excludes the upper bound, so with four buildings the index is 0
            // to 3.
            int _randomPicker = Random.Range(0, _buildingList.Count);
            TG_Building _selectedBuilding = _buildingList[_randomPicker];
            MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Building(m_SquadData, _selectedBuilding, m_IsPlayerSquad);
        }
        else
        {
            // Without a matching building, no squad spawns and only a warning is logged.
            Debug.LogWarning("BUILDINGS NOT FOUND");
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        List<TG_Building> _buildingList = new List<TG_Building>();
        for (int i = 0; i < m_BuildingRuntimeSetsList.Count; i++)
        {
            TG_SO_BuildingRuntimeSets _buildingRuntimeSets = m_BuildingRuntimeSetsList[i];
            _buildingList.AddRange(new List<TG_Building>(_buildingRuntimeSets.GetBuildingsByType(m_BuildingType)));
        }
        for (int i = _buildingList.Count - 1; i >= 0; i--)
        {
            if (_buildingList[i] == null) { _buildingList.RemoveAt(i); }
        }
        if (_buildingList != null && _buildingList.Count > 0)
        {
            int _randomPicker = Random.Range(0, _buildingList.Count);
            TG_Building _selectedBuilding = _buildingList[_randomPicker];
            // Each update spawns one more squad, and the building is picked afresh, so it may
            // differ from earlier spawns.
            MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Building(m_SquadData, _selectedBuilding, m_IsPlayerSquad);
        }
        else
        {
            Debug.LogWarning("BUILDINGS NOT FOUND");
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        
    }
}
