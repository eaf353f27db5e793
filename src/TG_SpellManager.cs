/*
 * Singleton that runs spell targeting and casting. PickSpell stores the chosen spell asset and
 * shows or hides its magic circle. IsOnCorrectTargetArea raycasts onto ground, checks the spell's
 * targetable area and rejects grids listed in GridWithRedMarker, which TG_GridMarkers fills.
 * UpdateMagicCirclePos then moves the circle or shows the untargetable image. ActivateSpell clones
 * the asset and fires it through a pooled visual effect. Circles and effects are pooled by ID
 * under this object, and lists of barriers, marked buildings and selected units are kept for other
 * systems to query.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Rensarex.FFT.LevelEditor;
using UnityEngine;

public class TG_SpellManager : MyTools_GenericSingleton<TG_SpellManager>
{
	/// <summary>
	/// Circles are reused by ID in SetMagicCircleVisibility and are never destroyed here, only
	/// deactivated.
	/// </summary>
	[SerializeField, ReadOnly] private List<TG_MagicCircle> m_SpawnedMagicCircle = new List<TG_MagicCircle>();
	[SerializeField, ReadOnly] private TG_SO_SpellData m_CurrentSpellData;
	[SerializeField]
	private LayerMask m_GroundLayer;

	[Header("Magic Circles")]
	[SerializeField, ReadOnly]
	private TG_MagicCircle m_CurrentMagicCircle;

	[Header("Spell Visual Effect")]
	[SerializeField, ReadOnly]
	private List<TG_SpellVisualEffect> m_SpawnedVisualEffect = new List<TG_SpellVisualEffect>();
	[Header("Building Barrier")]
	private List<TG_BuildingBarrier> m_ActiveBarriers = new List<TG_BuildingBarrier>();
	[Header("Building GridMarker")]
	[SerializeField, ReadOnly]
	private List<TG_Building> m_BuildingsWithGridMarker = new List<TG_Building>();
	/// <summary>
	/// Grid indexes shown with a red marker; a hit on any of them fails targeting, and the list is
	/// cleared on deselect and on activation.
	/// </summary>
	private List<int> m_GridWithRedMarker = new List<int>();
	[Header("Towers")]
	[SerializeField, ReadOnly]
	private List<bool> m_GridForTowerAvailability = new List<bool>();

	private Camera m_MainCamera;
	[Header("Resource")]
	[SerializeField]
	private TG_SO_BattleResources m_BattleResources;

	[Header("Others")]
	[SerializeField]
	private TG_SO_Persistents m_Persistents;
	[SerializeField]
	private TG_SO_UnitRuntimeSets m_PlayerUnits;
	[SerializeField]
	private TG_SO_UnitRuntimeSets m_EnemyUnits;
	private List<TG_Unit> m_SelectedUnits = new List<TG_Unit>();
	[SerializeField]
	private GameObject m_UntargetableImage;

	public GameObject UntargetableImage { get => m_UntargetableImage; set => m_UntargetableImage = value; }
	public List<TG_Unit> SelectedUnits { get => m_SelectedUnits; set => m_SelectedUnits = value; }
	public List<bool> GridForTowerAvailability { get => m_GridForTowerAvailability; private set => m_GridForTowerAvailability = value; }
	public List<int> GridWithRedMarker { get => m_GridWithRedMarker; private set => m_GridWithRedMarker = value; }

	public override void Awake()
	{
		base.Awake();
		// Cached once; both targeting checks raycast through this camera.
		m_MainCamera = Camera.main;
	}

	public bool IsAnySpellSelected()
	{
		return m_CurrentSpellData != null;
	}

	public void PickSpell(TG_SO_SpellData spellData)
	{
		// Deselecting clears the red-marked grids, hides the untargetable image and resets unit
		// icons before the field is cleared.
		if (spellData == null)
		{
			GridWithRedMarker.Clear();
			UntargetableImage.SetActive(false);
			ResetUnitsUI();
		}

		m_CurrentSpellData = spellData;

		bool show = m_CurrentSpellData != null ? true : false;
		// When deselecting this only hides the current circle, because the false branch never
		// reads m_CurrentSpellData.
		SetMagicCircleVisibility(show);
	}

	/// <summary>
	/// When controller is false, raycastpoint is ignored and the mouse position is used.
	/// </summary>
	public bool IsOnCorrectTargetArea(out Vector3 hitPoint, Vector3 raycastpoint = default, bool controller = false)
	{
		Ray ray;
		if (!controller)
		{
			ray = m_MainCamera.ScreenPointToRay(Input.mousePosition);
		}
		else
		{
			ray = m_MainCamera.ScreenPointToRay(raycastpoint);
		}

		bool valid = Physics.Raycast(ray, out RaycastHit raycastHit, Mathf.Infinity, m_GroundLayer);
		// On a miss the hit stays default, so hitPoint is the zero vector, and that point is still
		// converted to a grid index below.
		hitPoint = raycastHit.point;

		bool inRadius = true;
		if (m_CurrentSpellData)
		{
			inRadius = m_CurrentSpellData.IsPointTargetable(hitPoint);
		}

		TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();
		// Converts the hit to a grid index from the map width and grid size so it can be compared
		// with the red-marked grids.
		int gridIndex = TG_GridHelper.WorldPosToGridIndex(hitPoint, mapData.MapWidthX, mapData.GridSize);
		bool present = false;
		if (GridWithRedMarker.Count > 0)
		{
			for (int i = 0; i < GridWithRedMarker.Count; i++)
			{
				if (GridWithRedMarker[i] == gridIndex)
				{
					present = true;
					break;
				}
			}
		}

		// All three must hold: ground was hit, the point is targetable (always true with no spell
		// selected), and its grid is not red-marked.
		bool final = valid && inRadius && !present;

		if (!final)
		{
			// Any failed check hides dead and charm icons on every player and enemy unit.
			ResetUnitsUI();
		}

		return final;
	}

	/// <summary>
	/// Despite its name, this always uses the mouse position and skips the red-marker check and the
	/// icon reset.
	/// </summary>
	public bool IsOnCorrectTargetAreaController(out Vector3 hitPoint)
	{
		Ray ray = m_MainCamera.ScreenPointToRay(Input.mousePosition);
		bool valid = Physics.Raycast(ray, out RaycastHit raycastHit, Mathf.Infinity, m_GroundLayer);
		hitPoint = raycastHit.point;

		bool inRadius = true;
		if (m_CurrentSpellData)
		{
			inRadius = m_CurrentSpellData.IsPointTargetable(hitPoint);
		}

		return valid && inRadius;
	}

	public void ActivateSpell(Vector3 hitPoint)
	{
		GridWithRedMarker.Clear();
		// The delegate captures this clone, so the delayed activation is unaffected if
		// m_CurrentSpellData changes before the effect fires.
		TG_SO_SpellData newSpellData = Instantiate(m_CurrentSpellData);
		// Runs when the visual effect calls back after its delay or impact, or at once when the
		// spell has no effect prefab.
		Action activateSpell = delegate
		{
			newSpellData.ActivateSpell(hitPoint);
		};

		SetMagicCircleVisibility(false);
		if (newSpellData.SpellSfx != null)
		{
			MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(newSpellData.SpellSfx, true);
		}

		SpawnSpellVisualEffect(newSpellData, hitPoint, activateSpell);
	}

	/// <summary>
	/// Showing requires a selected spell with a MagicCirclePrefab; the prefab's ID picks a spawned
	/// circle to reuse, else a new one is instantiated.
	/// </summary>
	public void SetMagicCircleVisibility(bool value)
	{
		if (value)
		{
			TG_MagicCircle newMagicCircle = m_CurrentSpellData.MagicCirclePrefab.GetComponent<TG_MagicCircle>();

			// Hides the previous circle before the search, so switching between spells with
			// different circles leaves only one visible.
			if (m_CurrentMagicCircle)
			{
				m_CurrentMagicCircle.gameObject.SetActive(false);
				m_CurrentMagicCircle = null;
			}

			for (int i = 0; i < m_SpawnedMagicCircle.Count; i++)
			{
				if (m_SpawnedMagicCircle[i].ID == newMagicCircle.ID)
				{
					m_CurrentMagicCircle = m_SpawnedMagicCircle[i];
					break;
				}
			}

			if (m_CurrentMagicCircle == null)
			{
				TG_MagicCircle magicCircle = Instantiate(m_CurrentSpellData.MagicCirclePrefab, transform, false).GetComponent<TG_MagicCircle>();
				m_SpawnedMagicCircle.Add(magicCircle);
				m_CurrentMagicCircle = magicCircle;
			}

			// Rescales on every show because a reused circle may last have served another spell
			// that shares its ID.
			m_CurrentMagicCircle.Init(m_CurrentSpellData.GetSpellRadius());
		}

		if (m_CurrentMagicCircle)
		{
			m_CurrentMagicCircle.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Expects m_CurrentMagicCircle to have been set by an earlier SetMagicCircleVisibility(true).
	/// </summary>
	public void UpdateMagicCirclePos(Vector3 pos, bool isOnCorrectTarget)
	{
		if (isOnCorrectTarget)
		{
			m_CurrentMagicCircle.gameObject.SetActive(true);
			UntargetableImage.SetActive(false);
			m_CurrentMagicCircle.transform.position = pos;

			if (m_CurrentSpellData)
			{
				m_CurrentSpellData.MarkTargetInRadius(pos);
			}
		}
		else
		{
			m_CurrentMagicCircle.gameObject.SetActive(false);
			UntargetableImage.SetActive(true);
			// Placed at the mouse's screen position, not a world position.
			UntargetableImage.transform.position = Input.mousePosition;
		}
	}

	/// <summary>
	/// Reuses an inactive pooled effect whose ID matches; the loop has no break, so the last
	/// inactive match wins, and if every match is still active a new instance is made.
	/// </summary>
	private void SpawnSpellVisualEffect(TG_SO_SpellData spellData, Vector3 spawnPosition, Action activateSpell)
	{
		if (spellData.VisualEffectPrefab)
		{
			TG_SpellVisualEffect newVisualEffect = spellData.VisualEffectPrefab.GetComponent<TG_SpellVisualEffect>();
			TG_SpellVisualEffect visualEffect = null;
			for (int i = 0; i < m_SpawnedVisualEffect.Count; i++)
			{
				if (m_SpawnedVisualEffect[i].ID == newVisualEffect.ID)
				{
					if (!m_SpawnedVisualEffect[i].gameObject.activeInHierarchy)
					{
						visualEffect = m_SpawnedVisualEffect[i];
					}
				}
			}

			if (visualEffect == null)
			{
				TG_SpellVisualEffect visualEffectInstantiate = Instantiate(spellData.VisualEffectPrefab, transform, false).GetComponent<TG_SpellVisualEffect>();
				m_SpawnedVisualEffect.Add(visualEffectInstantiate);
				visualEffect = visualEffectInstantiate;
			}

			visualEffect.Init(spellData.GetSpellRadius(), spawnPosition, activateSpell);
		}
		else
		{
			Debug.LogWarning("Spell Visual Effect Not Found!");
			// Without an effect prefab the spell is applied immediately.
			activateSpell();
		}
	}

	/// <summary>
	/// Hides every registered barrier and empties the list, so IsBarrierRegistered returns false
	/// until barriers register again.
	/// </summary>
	public void DeactivateBuildingsBarrier()
	{
		for (int i = 0; i < m_ActiveBarriers.Count; i++)
		{
			m_ActiveBarriers[i].Hide();
		}
		m_ActiveBarriers.Clear();
	}

	public void RegisterActiveBarrier(TG_BuildingBarrier barrier)
	{
		m_ActiveBarriers.Add(barrier);
	}

	public bool IsBarrierRegistered(TG_BuildingBarrier barrier)
	{
		return m_ActiveBarriers.Contains(barrier);
	}

	/// <summary>
	/// Clears the building registry and hides all grid markers; GridWithRedMarker is left as it is.
	/// </summary>
	public void ClearGridMarker()
	{
		m_BuildingsWithGridMarker.Clear();
		TG_GridMarkers.Instance.HideGridMarkers();
	}

	public void RegisterBuildingsWithGridMarker(TG_Building building)
	{
		m_BuildingsWithGridMarker.Add(building);
	}

	public bool IsBuildingHaveGridMarker(TG_Building building)
	{
		return m_BuildingsWithGridMarker.Contains(building);
	}

	/// <summary>
	/// The Contains guard turns duplicate adds into no-ops, so SetSelected(true) runs once per
	/// unit.
	/// </summary>
	public void SaveSelectedUnit(TG_Unit unit)
	{
		if (!SelectedUnits.Contains(unit))
		{
			unit.SetSelected(true);
			SelectedUnits.Add(unit);
		}
	}

	public void RemoveSelectedUnit(TG_Unit unit)
	{
		if (SelectedUnits.Contains(unit))
		{
			unit.SetSelected(false);
			SelectedUnits.Remove(unit);
		}
	}

	public void ClearSelectedUnits()
	{
		for (int i = 0; i < SelectedUnits.Count; i++)
		{
			SelectedUnits[i].SetSelected(false);
		}

		SelectedUnits.Clear();
	}
	/// <summary>
	/// Walks both runtime sets backward and skips units that have no UnitUI.
	/// </summary>
	private void ResetUnitsUI()
	{
		for (int i = m_PlayerUnits.Count - 1; i >= 0; i--)
		{
			if (m_PlayerUnits.GetObject(i).UnitUI)
			{
				m_PlayerUnits.GetObject(i).UnitUI.SetDeadIconVisibility(false);
				m_PlayerUnits.GetObject(i).UnitUI.SetCharmIconVisibility(false);
			}
		}

		for (int i = m_EnemyUnits.Count - 1; i >= 0; i--)
		{
			if (m_EnemyUnits.GetObject(i).UnitUI)
			{
				m_EnemyUnits.GetObject(i).UnitUI.SetDeadIconVisibility(false);
				m_EnemyUnits.GetObject(i).UnitUI.SetCharmIconVisibility(false);
			}
		}
	}
}
