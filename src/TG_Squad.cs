/*
 * Spawns a squad's units from a pool around its position and keeps one living unit as leader for
 * the rest. Init clears the unit list and starts a coroutine that spawns each member entry in data
 * order, one unit per frame. AssignSquadLeader gives followers 1.5 times their base mass and the
 * default physic material, while the leader keeps base mass and the leader material. Update
 * replaces a dead leader with the first living unit and disables the squad once no unit is active.
 * The squad is listed in the runtime set only while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class TG_Squad : MonoBehaviour
{
	private TG_ObjectPooler m_UnitPooler = new TG_ObjectPooler();
	[SerializeField]
	private TG_SO_SquadRuntimeSets m_SquadRuntimeSets;
	[SerializeField]
	private TG_SO_GameParameters m_GameParameter;
	[Header("Leader")]
	[SerializeField, ReadOnly]
	private TG_Unit m_CurrentLeader;
	[SerializeField]
	private PhysicMaterial m_LeaderPhysicMaterial;
	[SerializeField]
	private PhysicMaterial m_DefPhysicMaterial;

	private const float MinDistanceWithLeader = 0.1f;
	[Header("Units")]
	[SerializeField]
	private GameObject m_UnitPrefab;
	[SerializeField, ReadOnly]
	private List<TG_Unit> m_UnitList = new List<TG_Unit>();
	/// <summary>
	/// Each unit's mass is recorded the first time it is spawned, so repeated leader changes scale
	/// from that base instead of compounding.
	/// </summary>
	private Dictionary<TG_Unit, float> m_UnitBaseMass = new Dictionary<TG_Unit, float>();

	private void Awake()
	{
		m_UnitPooler.PoolObject(m_UnitPrefab, transform, 3);
	}

	private void OnEnable()
	{
		m_SquadRuntimeSets.Add(this);
	}

	private void OnDisable()
	{
		m_SquadRuntimeSets.Remove(this);
	}

	private void Update()
	{
		// An empty unit list counts as all inactive, so the squad disables itself if Update runs
		// while it has no units.
		if (!IsAllUnitNotActive())
		{
			if (m_CurrentLeader)
			{
				if (m_CurrentLeader.IsDead)
				{
					// GetNewLeader scans in list order, so the first unit that is not dead becomes
					// leader; if none is found, the dead leader is kept.
					if (GetNewLeader() != null)
					{
						AssignSquadLeader(GetNewLeader());
					}
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void Init(TG_SO_SquadData squadData, int gridSpawnIndex = -1, TG_Building spawner = null, List<TG_Stat> increaseStatsMod = null, List<TG_Stat> multiplyStatsMod = null, bool isSummoned = false)
	{
		// Cleared first so units from an earlier spawn are not given the new leader.
		m_UnitList.Clear();
		StartCoroutine(DOInit(squadData, gridSpawnIndex, spawner, increaseStatsMod, multiplyStatsMod, isSummoned));
	}

	private IEnumerator DOInit(TG_SO_SquadData squadData, int gridSpawnIndex = -1, TG_Building spawner = null, List<TG_Stat> increaseStatsMod = null, List<TG_Stat> multiplyStatsMod = null, bool isSummoned = false)
	{
		for (int i = 0; i < squadData.SquadMembers.Count; i++)
		{
			TG_SO_UnitData unitData = squadData.SquadMembers[i].m_UnitData;
			int unitCount = squadData.SquadMembers[i].m_Count;
			// Waiting on each nested coroutine makes member entries spawn one after another in
			// data order.
			yield return StartCoroutine(SpawnUnits(unitData, unitCount, gridSpawnIndex, spawner, increaseStatsMod, multiplyStatsMod, isSummoned));
		}
	}

	private IEnumerator SpawnUnits(TG_SO_UnitData unitData, int unitCount, int gridSpawnIndex = -1, TG_Building spawner = null, List<TG_Stat> increaseStatsMod = null, List<TG_Stat> multiplyStatsMod = null, bool isSummoned = false)
	{
		if (unitData.SpawnSfx != null && MyTools_GenericSingleton<TG_AudioManager>.Instance != null)
		{
			MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(unitData.SpawnSfx, true);
		}

		for (int i = 0; i < unitCount; i++)
		{
			GameObject unitGO = m_UnitPooler.GetPooledObject();
			unitGO.SetActive(true);
			unitGO.name = unitData.UnitName + i;
			// Each unit sits on a ring of radius 0.75 around a point 1.5 above the squad; the ring
			// is computed per member entry.
			Vector3 pos = GetAdjustedPosition(i, unitCount, new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z), 0.75f);
			unitGO.transform.position = pos;

			TG_Unit unit = unitGO.GetComponent<TG_Unit>();
			unit.Init(unitData, gridSpawnIndex, increaseStatsMod, multiplyStatsMod);
			unit.IsSummonedUnit = isSummoned;
			m_UnitList.Add(unit);
			// Pooled units can come back, so only the first recorded mass is kept.
			if (!m_UnitBaseMass.ContainsKey(unit))
			{
				m_UnitBaseMass[unit] = unit.MyRig.mass;
			}
			if (spawner != null)
			{
				unit.InitSpawnerCollisions(spawner.BuildingCollider, spawner.SpawnerTriggerCollider);
			}

			// Called after every spawn so each new unit gets follower settings; the list's first
			// unit stays leader.
			AssignSquadLeader(m_UnitList[0]);
			yield return null;
		}
	}

	private void AssignSquadLeader(TG_Unit leader)
	{
		leader.transform.SetAsFirstSibling();

		m_CurrentLeader = leader;
		m_CurrentLeader.SetLeader(null);

		for (int i = 0; i < m_UnitList.Count; i++)
		{
			if (m_UnitList[i] != m_CurrentLeader)
			{
				m_UnitList[i].SetLeader(m_CurrentLeader);
				// Followers get 1.5 times their base mass: base 2 becomes 3.
				m_UnitList[i].MyRig.mass = m_UnitBaseMass[m_UnitList[i]] * 1.5f;
				m_UnitList[i].MyCollider.material = m_DefPhysicMaterial;
			}
			else
			{
				m_UnitList[i].MyRig.mass = m_UnitBaseMass[m_UnitList[i]];
				m_UnitList[i].MyCollider.material = m_LeaderPhysicMaterial;
			}
		}
	}

	public TG_Unit GetNewLeader()
	{
		for (int i = 0; i < m_UnitList.Count; i++)
		{
			if (!m_UnitList[i].IsDead)
			{
				return m_UnitList[i];
			}
		}

		return null;
	}

	public bool IsAllUnitNotActive()
	{
		for (int i = 0; i < m_UnitList.Count; i++)
		{
			if (m_UnitList[i].gameObject.activeInHierarchy)
			{
				return false;
			}
		}

		return true;
	}

	public bool IsUnitInSquad(TG_Unit unit)
	{
		for (int i = 0; i < m_UnitList.Count; i++)
		{
			if (m_UnitList[i] == unit)
			{
				return true;
			}
		}

		return false;
	}

	// SIMPLE SQUAD LOGIC
	private Vector3 GetAdjustedPosition(int siblingIndex, int totalSiblings, Vector3 startPos, float distance)
	{
		// Spreads units evenly by angle: with 4 units, indexes 0 to 3 give 0, 90, 180 and 270
		// degrees around the Y axis.
		float angle = siblingIndex * (360f / totalSiblings);
		Vector3 dirFromCenter = ApplyRotToVector(Vector3.forward, angle);
		Vector3 newPos = startPos + dirFromCenter * distance;
		return newPos;
	}

	private Vector3 ApplyRotToVector(Vector3 vector, float angle)
	{
		return Quaternion.Euler(0f, angle, 0f) * vector;
	}
}
