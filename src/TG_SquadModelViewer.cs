/*
 * Previews a whole squad by arranging unit model viewers in a formation under this object. Awake
 * gives the pooler the unit viewer prefab to pool under this transform. Init hides the viewers
 * used last time, picks a list of local positions based on member count, and then takes one pooled
 * viewer per unit. Each viewer is placed, initialized with its own camera off, and set animating.
 * PlayAnimation and PauseAnimation forward to every viewer currently in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class TG_SquadModelViewer : MonoBehaviour
{
    /// <summary>
    /// These are the viewers showing the current squad. They are deactivated and the list is
    /// cleared at the start of each Init.
    /// </summary>
    [SerializeField] [ReadOnly] private List<TG_UnitModelViewer> m_SpawnedUnitModelViewerList = new List<TG_UnitModelViewer>();
    private TG_ObjectPooler m_UnitModelViewerPooler = new TG_ObjectPooler();
    [SerializeField] private GameObject m_UnitModelViewerPrefab;
    [SerializeField] private Camera m_Camera; public Camera Camera { get { return m_Camera; } set { m_Camera = value; } }

    /// <summary>
    /// Local positions for each squad size, read in unit order by Init. Each list needs at least as
    /// many entries as units placed, or indexing throws ArgumentOutOfRangeException.
    /// </summary>
    [Header("Formation Positions")]
    // 1 member is vector2.zero
    [SerializeField] private List<Vector2> m_Formation2 = new List<Vector2>();
    [SerializeField] private List<Vector2> m_Formation3 = new List<Vector2>();
    [SerializeField] private List<Vector2> m_Formation4 = new List<Vector2>();
    [SerializeField] private List<Vector2> m_Formation5 = new List<Vector2>();
    [SerializeField] private List<Vector2> m_Formation6 = new List<Vector2>();

	void Awake()
    {
        m_UnitModelViewerPooler.PoolObject(m_UnitModelViewerPrefab, transform, 1);
	}
    
    public void Init(TG_SO_SquadData squadData)
    {
        for(int i = 0; i < m_SpawnedUnitModelViewerList.Count; i++)
        {
            m_SpawnedUnitModelViewerList[i].gameObject.SetActive(false);
        }
        m_SpawnedUnitModelViewerList.Clear();

        List<Vector2> _selectedFormationList = new List<Vector2>();

        int memberCount = squadData.GetMemberCount();
        // Sizes 1 to 6 use the serialized layouts. Any other count gets that many random points
        // inside a radius-2 circle, so that layout changes on every Init.
        switch(memberCount)
        {
            case 1:
                _selectedFormationList.Add(Vector2.zero);
                break;
            case 2:
                // The serialized list itself is used rather than a copy; Init only reads from it.
                _selectedFormationList = m_Formation2;
                break;
            case 3:
                _selectedFormationList = m_Formation3;
                break;
            case 4:
                _selectedFormationList = m_Formation4;
                break;
            case 5:
                _selectedFormationList = m_Formation5;
                break;
            case 6:
                _selectedFormationList = m_Formation6;
                break;
            default:
                for(int i = 0; i < memberCount; i++)
                {
                    _selectedFormationList.Add(Random.insideUnitCircle * 2);
                }
                break;
        }

        int formationIndex = 0;
        // Each member entry is repeated m_Count times, so formationIndex counts individual units
        // across all entries. For example, entries with counts 2 and 1 use positions 0, 1 and 2.
        for(int i = 0; i < squadData.SquadMembers.Count; i++)
        {
            TG_SquadMember squadMember = squadData.SquadMembers[i];
            for(int j = 0; j < squadMember.m_Count; j++)
            {
                GameObject unitModelViewerObj = m_UnitModelViewerPooler.GetPooledObject();
                unitModelViewerObj.SetActive(true);

                Vector3 viewerTargetPos = _selectedFormationList[formationIndex];
                viewerTargetPos.z = 0;
                unitModelViewerObj.transform.localPosition = viewerTargetPos;

                TG_UnitModelViewer unitModelViewerComponent = unitModelViewerObj.GetComponent<TG_UnitModelViewer>();
                // Passing false switches off the unit viewer's own camera, since units here are
                // only part of the group.
                unitModelViewerComponent.Init(squadMember.m_UnitData, false);
                unitModelViewerComponent.PlayAnimation();
                m_SpawnedUnitModelViewerList.Add(unitModelViewerComponent);

                formationIndex++;
            }
        }
    }

    public void PlayAnimation()
    {
        for(int i = 0; i < m_SpawnedUnitModelViewerList.Count; i++)
        {
            m_SpawnedUnitModelViewerList[i].PlayAnimation();
        }
    }

    public void PauseAnimation()
    {
        for(int i = 0; i < m_SpawnedUnitModelViewerList.Count; i++)
        {
            m_SpawnedUnitModelViewerList[i].PauseAnimation();
        }
    }
}
