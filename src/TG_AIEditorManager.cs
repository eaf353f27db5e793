/*
 * Runs the AI part of a grid level editor, where signposts are placed on grid cells, deleted, and
 * edited by attaching ordered waypoint chains and a next-signpost link to each signpost direction.
 * UpdateDefault must be driven every frame from outside, and it routes mouse and keyboard input by
 * the current mode into the place, delete and waypoint helpers, which share m_SignpostList,
 * m_CurrentSignpost and the preview object. Each edit ends with
 * TG_LevelEditorManager.Instance.SaveMapChanges. SaveAIMapData turns live TG_PlacedSignpost
 * objects into TG_DirectionData records, and a coroutine rebuilds them over several frames:
 * signposts first, then waypoints, then links.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using Rensarex.FFT.LevelEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_AIEditorManager : MonoBehaviour
{
	#region VARIABLE

	[Header("AI Editor Mode")]
	[SerializeField, ReadOnly]
	private TG_AIEditorMode m_AiEditorMode;

	[Header("Signpost Editor")]
	[SerializeField]
	private Transform m_SignpostHolder;

	[SerializeField]
	private Transform m_WaypointsHolder;

	/// <summary>
	/// Flipped on every rotate press whatever the direction, so it is true after an odd number of
	/// 90 degree turns. For example, +1 then +1 gives 180 degrees and false, and +1 then -1 gives 0
	/// degrees and false. SelectGridToPlaceSignpost swaps the footprint axes while it is true.
	/// </summary>
	private bool        m_IsSignpostRotated;
	/// <summary>
	/// Pooled preview that follows the cursor in place mode. It is hidden on every mode change and
	/// shown again only when place mode is entered.
	/// </summary>
	private GameObject  m_SignpostToPlace;
	
	[SerializeField]
	private LayerMask m_SignpostCenterLayerMask;
	[SerializeField]
	private LayerMask m_SignpostDirectionLayerMask;
	[SerializeField]
	private GameObject m_WaypointsPrefab;
	
	/// <summary>
	/// Every placed signpost, in placement order. Loading relies on this order matching the saved
	/// data list index for index.
	/// </summary>
	[SerializeField, ReadOnly]
	private List<TG_PlacedSignpost> m_SignpostList = new List<TG_PlacedSignpost>();
	
	[SerializeField, ReadOnly] 
	private TG_PlacedSignpost m_CurrentSignpost;

	[Header("Pooler")]
	[SerializeField, ReadOnly]
	private TG_ObjectPoolerManager m_PoolerManager = new TG_ObjectPoolerManager();

	[Header("UI")]
	[SerializeField]
	private TG_ModelViewerManager m_SignpostViewerManager;
	[SerializeField]
	private Button                m_PlaceSignpostButton;
	[SerializeField]
	private Button                m_DeleteSignPostButton;
	[SerializeField]
	private Button                m_EditSignPostButton;

	[Header("Other")]
	[SerializeField]
	private LayerMask m_GridLayerMask;
	private Camera    m_MainCamera;
	
	/// <summary>
	/// NONE is the field's default until Init runs, and UpdateDefault has no branch for it, so no
	/// input is handled in that mode.
	/// </summary>
	public enum TG_AIEditorMode
	{
		NONE,
		PLACE_SIGNPOST,
		DELETE_SIGNPOST,
		EDIT_SIGNPOST
	}

	#endregion

	#region MONOBEHAVIOUR

	/// <summary>
	/// Each mode button goes through ChangeAIEditorMode, so pressing any of them also resets the
	/// preview and the selection. The camera cached here is used by UpdateDefault for every
	/// raycast.
	/// </summary>
	private void Awake()
	{
		m_MainCamera = Camera.main;
		
		m_PlaceSignpostButton.onClick.AddListener(() =>
		{
			ChangeAIEditorMode(TG_AIEditorMode.PLACE_SIGNPOST);
		});
		
		m_DeleteSignPostButton.onClick.AddListener(() =>
		{
			ChangeAIEditorMode(TG_AIEditorMode.DELETE_SIGNPOST);
		});
		
		m_EditSignPostButton.onClick.AddListener(() =>
		{
			ChangeAIEditorMode(TG_AIEditorMode.EDIT_SIGNPOST);
		});
	}

	#endregion
	
	#region AI EDITOR MODE

	/// <summary>
	/// Initialises the model viewer before entering place mode, because that mode change calls
	/// ShowUI on the viewer.
	/// </summary>
	public void Init()
	{
		m_SignpostViewerManager.Init();
		ChangeAIEditorMode(TG_AIEditorMode.PLACE_SIGNPOST);
	}

	public void UpdateDefault()
	{
		// While the pointer is over UI, grid and signpost clicks are ignored, so button presses do
		// not also edit the map.
		bool pointerOverUI = EventSystem.current.IsPointerOverGameObject();
		Ray  ray           = m_MainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit gridRayCastHit;

		switch (m_AiEditorMode)
		{
			case TG_AIEditorMode.PLACE_SIGNPOST:
				if (!pointerOverUI && Physics.Raycast(ray, out gridRayCastHit, Mathf.Infinity, m_GridLayerMask))
				{
					SelectGridToPlaceSignpost(gridRayCastHit.point);
				}

				// Space and ']' turn the preview by +90 degrees about Y, and '[' by -90 degrees.
				if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.RightBracket))
				{
					RotateSignpostToPlace(1);
				}

				if (Input.GetKeyDown(KeyCode.LeftBracket))
				{
					RotateSignpostToPlace(-1);
				}
				
				break;
			
			case TG_AIEditorMode.DELETE_SIGNPOST:
				if (!pointerOverUI && Physics.Raycast(ray, out gridRayCastHit, Mathf.Infinity, m_GridLayerMask))
				{
					SelectGridToDeleteSignpost(gridRayCastHit.point);
				}
				break;
			
			case TG_AIEditorMode.EDIT_SIGNPOST:
				if (!pointerOverUI && Physics.Raycast(ray, out gridRayCastHit, Mathf.Infinity, m_GridLayerMask))
				{
					// Waypoints can be edited only while a signpost and one of its directions are
					// selected. Both helpers get the same hit point, and each one acts only on its
					// own mouse button: left click places and right click deletes.
					if (m_CurrentSignpost != null && m_CurrentSignpost.CurrentSignpostDirection != null)
					{
						SelectGridToPlaceWaypoints(gridRayCastHit.point);
						SelectGridToDeleteWaypoints(gridRayCastHit.point);
					}
				}
				
				// A right click on another signpost's centre links the selected direction to it
				// and tints it with the next-signpost material. Clicking the selected signpost
				// itself creates no link, but the map is still saved.
				if (!pointerOverUI && Physics.Raycast(ray, out gridRayCastHit, Mathf.Infinity, m_SignpostCenterLayerMask)
				                   && Input.GetMouseButtonDown(1))
				{
					TG_PlacedSignpost newSignpost = gridRayCastHit.transform.GetComponentInParent<TG_PlacedSignpost>();
					if (m_CurrentSignpost != newSignpost && m_CurrentSignpost != null && m_CurrentSignpost.CurrentSignpostDirection != null)
					{
						m_CurrentSignpost.CurrentSignpostDirection.NextSignpost = newSignpost;
						m_CurrentSignpost.CurrentSignpostDirection.NextSignpost.SetVisualAsNextSignpost(true);
					}

					TG_LevelEditorManager.Instance.SaveMapChanges();
				}
				
				// A left click on a direction collider deselects the previous signpost first, then
				// selects the clicked signpost together with that direction.
				if (!pointerOverUI && Physics.Raycast(ray, out gridRayCastHit, Mathf.Infinity, m_SignpostDirectionLayerMask)
				    && Input.GetMouseButtonDown(0))
				{
					TG_PlacedSignpost        newSignpost          = gridRayCastHit.transform.GetComponentInParent<TG_PlacedSignpost>();
					TG_PlacedSignpost        lastSignpost         = m_CurrentSignpost;
					if(lastSignpost) lastSignpost.SetSelected(false, null);
					if (newSignpost)
					{
						TG_PlacedSignpostDirection newSignpostDirection = gridRayCastHit.transform.GetComponent<TG_PlacedSignpostDirection>();
						newSignpost.SetSelected(true, newSignpostDirection);
						m_CurrentSignpost = newSignpost;
					}
					TG_LevelEditorManager.Instance.SaveMapChanges();
				}
				
				break;
		}
	}

	/// <summary>
	/// Resets shared state before applying the new mode: the preview is hidden, the viewer UI is
	/// hidden, and any selected signpost is deselected and forgotten. Only place mode shows
	/// anything again, so the delete and edit cases need no work.
	/// </summary>
	private void ChangeAIEditorMode(TG_AIEditorMode aIEditorMode)
	{
		m_AiEditorMode = aIEditorMode;
		if (m_SignpostToPlace) m_SignpostToPlace.SetActive(false);
		m_SignpostViewerManager.HideUI();
		
		if (m_CurrentSignpost)
		{
			m_CurrentSignpost.SetSelected(false, null);
			m_CurrentSignpost = null;
		}

		switch (m_AiEditorMode)
		{
			case TG_AIEditorMode.PLACE_SIGNPOST:
				m_SignpostViewerManager.ShowUI();
				if (m_SignpostToPlace) m_SignpostToPlace.SetActive(true);
				break;
			
			case TG_AIEditorMode.DELETE_SIGNPOST:
				break;
			
			case TG_AIEditorMode.EDIT_SIGNPOST:
				break;
		}
	}

	/// <summary>
	/// Shows or hides the model viewer and the three mode buttons together.
	/// </summary>
	public void SetAIEditorUI(bool show)
	{
		if (show)
		{
			m_SignpostViewerManager.ShowUI();
			m_PlaceSignpostButton.gameObject.SetActive(true);
			m_DeleteSignPostButton.gameObject.SetActive(true);
			m_EditSignPostButton.gameObject.SetActive(true);
		}
		else
		{
			m_SignpostViewerManager.HideUI();
			m_PlaceSignpostButton.gameObject.SetActive(false);
			m_DeleteSignPostButton.gameObject.SetActive(false);
			m_EditSignPostButton.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Showing the holders also moves every signpost and waypoint onto the current highest height
	/// of its grid cells.
	/// </summary>
	public void SetAIEditorNodesVisibility(bool show)
	{
		m_SignpostHolder.gameObject.SetActive(show);
		m_WaypointsHolder.gameObject.SetActive(show);
		
		if (show)
		{
			UpdatePlacedAINodesPosY();
		}
	}

	#endregion

	#region SIGNPOST

	private void SelectGridToPlaceSignpost(Vector3 hitpoint)
	{
		TG_GridManager    gridManager    = TG_LevelEditorManager.Instance.GridManager;
		TG_SO_ModelData selectedData = m_SignpostViewerManager.SelectedData;

		// The footprint comes from the selected model, with its axes swapped while rotated. For
		// example, a 2x1 model rotated once asks for 1 cell in X and 2 cells in Z.
		int gridCountX = selectedData.SizeX;
		int gridCountZ = selectedData.SizeZ;
		
		if (m_IsSignpostRotated)
		{
			gridCountX = selectedData.SizeZ;
			gridCountZ = selectedData.SizeX;
		}
		
		int[] selectedGridsIndex = 
			TG_GridHelper.GetNearbyGridIndex(gridManager.GridDataList, gridManager.MapWidthX, gridManager.MapWidthZ, gridManager.GridSize, 
				hitpoint, gridCountX, gridCountZ);
		// A spot counts as occupied only if a placed signpost's stored index array equals this one
		// exactly, in the same order.
		TG_PlacedSignpost placedSignpost = GetSignpostAtGridIndexes(selectedGridsIndex);

		if (!placedSignpost && selectedData != null && selectedGridsIndex.Length > 0)
		{
			List<int> checkAvailabilityIndexes = new List<int>();
			for (int i = 0; i < selectedGridsIndex.Length; i++)
			{
				int           gridIndex = selectedGridsIndex[i];
				TG_GridData gridData  = gridManager.GridDataList[gridIndex];
				checkAvailabilityIndexes.AddRange(gridData.TopVertexIndexes);
			}
			
			bool    isGridsAvailable = TG_GridHelper.IsGridsAvailable(gridManager.GridDataList, new List<int>(selectedGridsIndex));
			// The preview sits at the middle of the footprint, at the highest vertex height, so it
			// rests on top of uneven cells.
			Vector3 posToPlace       = TG_GridHelper.GetMidPosBetweenGrids(gridManager.GridDataList, gridManager.Vertices, gridManager.MapWidthX, gridManager.GridSize, selectedGridsIndex, TG_GridHelper.TG_HeightType.HIGHEST);
			string  signpostID       = selectedData.Prefab.name;

			// The preview is created on first use. When the chosen model changes, a new pooled
			// instance replaces it and keeps the old rotation, which keeps the rotation in step
			// with m_IsSignpostRotated.
			if (m_SignpostToPlace == null)
			{
				m_SignpostToPlace = GetPooledObject(selectedData.Prefab, m_SignpostHolder);
				m_SignpostToPlace.SetActive(true);
			}
			else if(m_SignpostToPlace.name != signpostID)
			{
				m_SignpostToPlace.SetActive(false);
				Quaternion prevRot = m_SignpostToPlace.transform.rotation;
				m_SignpostToPlace = GetPooledObject(selectedData.Prefab, m_SignpostHolder);
				m_SignpostToPlace.transform.rotation = prevRot;
				m_SignpostToPlace.SetActive(true);
			}

			m_SignpostToPlace.transform.position = posToPlace;
			
			// Placement needs every cell to be free, the full footprint to be found, and a left
			// click this frame. SizeX*SizeZ does not change with rotation, so a 2x2 model needs 4
			// indexes. If fewer come back, for example at a map edge, nothing is placed.
			if (isGridsAvailable && selectedGridsIndex.Length == selectedData.SizeX * selectedData.SizeZ && Input.GetMouseButtonDown(0))
			{
				PlaceSignpost(selectedData.Prefab, selectedData.ID, selectedGridsIndex, 
					m_SignpostToPlace.transform.position, m_SignpostToPlace.transform.rotation);
			}
		}
	}

	/// <summary>
	/// Takes a separate pooled instance, so the preview stays where it is. The data stores the
	/// rotation as Euler angles. Interactive placement and loading both use this path, and each
	/// call saves the map.
	/// </summary>
	private void PlaceSignpost(GameObject prefab, string ID, int[] placedGridIndexes, Vector3 pos, Quaternion rot)
	{
		GameObject placedObject = GetPooledObject(prefab, m_SignpostHolder);
		placedObject.transform.position = pos;
		placedObject.transform.rotation = rot;
		placedObject.SetActive(true);

		TG_PlacedSignpost placedSignpost = placedObject.GetComponent<TG_PlacedSignpost>();
		placedSignpost.Init(ID, placedGridIndexes, rot.eulerAngles);
		
		m_SignpostList.Add(placedSignpost);
		TG_LevelEditorManager.Instance.SaveMapChanges();
	}
	
	//============================================================

	private void SelectGridToDeleteSignpost(Vector3 hitpoint)
	{
		TG_GridManager    gridManager    = TG_LevelEditorManager.Instance.GridManager;
		
		// Only the single cell under the cursor is used. Because the lookup needs an exact
		// index-array match, only a signpost whose stored footprint is exactly this one cell will
		// be found.
		int[] selectedGridsIndex = 
			TG_GridHelper.GetNearbyGridIndex(gridManager.GridDataList, gridManager.MapWidthX, gridManager.MapWidthZ, gridManager.GridSize, 
				hitpoint, 1, 1);
		
		if (Input.GetMouseButtonDown(0))
		{
			DeleteSignpostOnSelectedGrids(selectedGridsIndex);
		}
	}

	/// <summary>
	/// Clears the signpost's direction references, hides it and drops it from the list. Every other
	/// direction that pointed to it is then unlinked, so saving will not write grid indexes of a
	/// removed signpost. The map is saved even when nothing was found.
	/// </summary>
	private void DeleteSignpostOnSelectedGrids(int[] selectedGridIndexes)
	{
		TG_PlacedSignpost placedSignpost = GetSignpostAtGridIndexes(selectedGridIndexes);

		if (placedSignpost)
		{
			placedSignpost.ClearReference();
			placedSignpost.gameObject.SetActive(false);
			m_SignpostList.Remove(placedSignpost);
			foreach (TG_PlacedSignpost signpost in m_SignpostList)
				foreach (TG_PlacedSignpostDirection signpostDirection in signpost.SignPostDirectionList)
					if (signpostDirection.NextSignpost == placedSignpost) signpostDirection.NextSignpost = null;
		}

		TG_LevelEditorManager.Instance.SaveMapChanges();
	}

	/// <summary>
	/// The rotation is a relative 0.15 second tween, so repeated presses add up. The footprint flag
	/// flips at once, whether or not a preview exists.
	/// </summary>
	private void RotateSignpostToPlace(int direction)
	{
		m_IsSignpostRotated = !m_IsSignpostRotated;

		float rotateAmount = 90f * direction;

		if (m_SignpostToPlace)
		{
			m_SignpostToPlace.transform.DORotateQuaternion(Quaternion.Euler(new Vector3(0, rotateAmount, 0)), 0.15f).SetRelative(true);
		}
	}

	#endregion

	#region WAYPOINTS

	private void SelectGridToPlaceWaypoints(Vector3 hitpoint)
	{
		if (Input.GetMouseButtonDown(0))
		{
			TG_GridManager    gridManager    = TG_LevelEditorManager.Instance.GridManager;
			// A waypoint takes exactly one cell.
			int[] selectedGridsIndex = 
				TG_GridHelper.GetNearbyGridIndex(gridManager.GridDataList, gridManager.MapWidthX, gridManager.MapWidthZ, gridManager.GridSize, 
					hitpoint, 1, 1);
		
			TG_PlacedWaypoint placedWaypoint = GetWaypointInGridIndexes(selectedGridsIndex);
			TG_PlacedSignpost placedSignpost = GetSignpostAtGridIndexes(selectedGridsIndex);

			// A cell is refused if any signpost's direction already has a waypoint there, or if a
			// one-cell signpost sits on it. The new waypoint is created selected, and the map is
			// saved either way.
			if (placedWaypoint == null && placedSignpost == null)
			{
				Vector3 posToPlace = TG_GridHelper.GetMidPosBetweenGrids(gridManager.GridDataList, gridManager.Vertices, gridManager.MapWidthX, gridManager.GridSize, selectedGridsIndex, TG_GridHelper.TG_HeightType.HIGHEST);

				PlaceWaypoint(m_WaypointsPrefab, selectedGridsIndex, posToPlace, 
					m_CurrentSignpost, m_CurrentSignpost.CurrentSignpostDirection, true);
			}
			
			TG_LevelEditorManager.Instance.SaveMapChanges();
		}
	}
	
	private void SelectGridToDeleteWaypoints(Vector3 hitpoint)
	{
		if (Input.GetMouseButtonDown(1))
		{
			TG_GridManager    gridManager    = TG_LevelEditorManager.Instance.GridManager;
			int[] selectedGridsIndex = 
				TG_GridHelper.GetNearbyGridIndex(gridManager.GridDataList, gridManager.MapWidthX, gridManager.MapWidthZ, gridManager.GridSize, 
					hitpoint, 1, 1);
			TG_PlacedWaypoint waypoint = GetWaypointInGridIndexes(selectedGridsIndex);
			
			// Only waypoints that belong to the selected direction can be removed.
			if (waypoint && m_CurrentSignpost.CurrentSignpostDirection.WaypointList.Contains(waypoint))
			{
				// Deactivation must come before the refresh, because RefreshSignpostReference
				// drops waypoints that are not active in the hierarchy and then renumbers the
				// rest.
				waypoint.gameObject.SetActive(false);
				m_CurrentSignpost.RefreshSignpostReference();
			}
			
			TG_LevelEditorManager.Instance.SaveMapChanges();
		}
	}
	
	/// <summary>
	/// Does nothing unless both the signpost and the direction exist, which also covers a direction
	/// ID that was not found on load.
	/// </summary>
	private void PlaceWaypoint(GameObject prefab, int[] placedGridIndexes, Vector3 pos, TG_PlacedSignpost signpost, TG_PlacedSignpostDirection signpostDirection, bool setSelected = false)
	{
		if (signpost && signpostDirection)
		{
			GameObject placedObject = GetPooledObject(prefab, m_WaypointsHolder);
			placedObject.transform.position = pos;
			placedObject.SetActive(true);

			TG_PlacedWaypoint placedWaypoint = placedObject.GetComponent<TG_PlacedWaypoint>();
			// IDs follow list position. For example, the third waypoint added to a direction gets
			// ID 2.
			int waypointID = signpostDirection.WaypointList.Count;
			placedWaypoint.Init(waypointID, placedGridIndexes);
			placedWaypoint.SetSelected(setSelected);
			
			signpostDirection.WaypointList.Add(placedWaypoint);
			placedObject.SetActive(true);
		}
	}

	#endregion

	#region Helper

	/// <summary>
	/// A null array gives null. On load, directions saved without a link keep a null index array
	/// and so resolve to no next signpost. Otherwise this is a linear scan that returns the first
	/// exact, same-order match.
	/// </summary>
	private TG_PlacedSignpost GetSignpostAtGridIndexes(int[] gridIndexes)
	{
		if (gridIndexes == null) return null;
		
		for (int i = 0; i < m_SignpostList.Count; i++)
		{
			if (m_SignpostList[i].Data.SignpostGridIndexes.SequenceEqual(gridIndexes))
			{
				return m_SignpostList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Searches every waypoint of every direction of every signpost and returns the first one whose
	/// cells match, not only those in the selected direction.
	/// </summary>
	private TG_PlacedWaypoint GetWaypointInGridIndexes(int[] gridIndexes)
	{
		for (int i = 0; i < m_SignpostList.Count; i++)
		{
			TG_PlacedSignpost signpost = m_SignpostList[i];
			for (int j = 0; j < signpost.SignPostDirectionList.Count; j++)
			{
				TG_PlacedSignpostDirection signpostDirection = signpost.SignPostDirectionList[j];
				for (int k = 0; k < signpostDirection.WaypointList.Count; k++)
				{
					TG_PlacedWaypoint waypointToCheck = signpostDirection.WaypointList[k];
					if (waypointToCheck.InGridIndexes(gridIndexes))
					{
						return waypointToCheck;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Reuses a pooled instance and moves it under the given parent. If none is available, it asks
	/// the pooler to create `amount` more for this prefab and asks again.
	/// </summary>
	private GameObject GetPooledObject(GameObject prefab, Transform parent, int amount = 1)
	{
		GameObject pooledObject = m_PoolerManager.GetPooledObject(prefab);
		if (!pooledObject)
		{
			m_PoolerManager.PoolObject(prefab, parent, amount);
			pooledObject = m_PoolerManager.GetPooledObject(prefab);
		}
		else
		{
			pooledObject.transform.SetParent(parent);
		}
        
		return pooledObject;
	}

	#endregion
	
	#region Save & Load
	
	/// <summary>
	/// Each signpost first rebuilds its serializable direction data from the live objects, so the
	/// map data gets current waypoints and links.
	/// </summary>
	public void SaveAIMapData(TG_MapData mapData)
	{
		for (int i = 0; i < m_SignpostList.Count; i++)
		{
			m_SignpostList[i].UpdateDirectionsData();
		}
		mapData.SaveAIEditorData(m_SignpostList);
	}
	
	public void ApplyMapChanges(TG_MapData mapData)
	{
		LoadSavedPlacement(mapData.PlacedSignPostDataList);
	}

	//load need to happen after grid is placed
	private void LoadSavedPlacement(List<TG_PlacedSignpostData> signpostDataList)
	{
		StartCoroutine(DoLoadSavedPlacement(signpostDataList));
	}
	
	/// <summary>
	/// Waits one frame after clearing, then yields between phases. Links are resolved last, because
	/// GetSignpostAtGridIndexes can find only signposts that are already in m_SignpostList.
	/// </summary>
	private IEnumerator DoLoadSavedPlacement(List<TG_PlacedSignpostData> signpostDataList)
	{
		ClearLastPlacement();
		yield return null;
		
		
		TG_GridManager gridManager = TG_LevelEditorManager.Instance.GridManager;

		//Signpost Placement
		for (int i = 0; i < signpostDataList.Count; i++)
		{
			TG_PlacedSignpostData signpostData = signpostDataList[i];
			// The model is looked up by its saved ID, and the rotation is rebuilt from the saved
			// Euler angles. The position is taken again from the grid's current heights.
			TG_SO_ModelData data = m_SignpostViewerManager.GetModelSOByID(signpostData.ID);
			Quaternion rotation = new Quaternion();
			rotation.eulerAngles = signpostData.WorldAngle;
			Vector3 posToPlace = TG_GridHelper.GetMidPosBetweenGrids(gridManager.GridDataList, gridManager.Vertices, gridManager.MapWidthX, gridManager.GridSize, signpostData.SignpostGridIndexes, TG_GridHelper.TG_HeightType.HIGHEST);
			PlaceSignpost(data.Prefab, data.ID, signpostData.SignpostGridIndexes, posToPlace, rotation);
		}

		yield return null;

		//Waypoint Placement
		for (int i = 0; i < m_SignpostList.Count; i++)
		{
			TG_PlacedSignpost placedSignpost = m_SignpostList[i];
			// m_SignpostList[i] is paired with signpostDataList[i]. This holds because the list
			// was emptied and then filled in the same order just above.
			TG_PlacedSignpostData signpostData = signpostDataList[i];
			for (int j = 0; j < signpostData.DirectionDataList.Count; j++)
			{
				TG_DirectionData directionData = signpostData.DirectionDataList[j];
				List<TG_DirectionData.TG_WaypointData> waypointList = directionData.WaypointList;
				// Directions are matched by ID. If the ID is not found, the result is null and
				// PlaceWaypoint skips that waypoint.
				TG_PlacedSignpostDirection placedSignpostDirection = placedSignpost.GetDirectionByID(directionData.ID);
				
				for (int k = 0; k < waypointList.Count; k++)
				{
					int[] waypointsGridIndexes = waypointList[k].m_GridIndexes;
					Vector3 posToPlace = TG_GridHelper.GetMidPosBetweenGrids(gridManager.GridDataList, gridManager.Vertices, gridManager.MapWidthX, gridManager.GridSize, waypointsGridIndexes, TG_GridHelper.TG_HeightType.HIGHEST);
					PlaceWaypoint(m_WaypointsPrefab, waypointsGridIndexes, posToPlace, placedSignpost, placedSignpostDirection);
				}
			}
		}

		yield return null;

		//Signpost NextSignpost connection
		for (int i = 0; i < m_SignpostList.Count; i++)
		{
			TG_PlacedSignpost placedSignpost = m_SignpostList[i];
			TG_PlacedSignpostData signpostData = signpostDataList[i];
			for (int j = 0; j < placedSignpost.SignPostDirectionList.Count; j++)
			{
				// Saved directions are matched to live ones by position, which relies on
				// UpdateDirectionsData having written them in m_SignPostDirectionList order.
				TG_DirectionData directionData = signpostData.DirectionDataList[j];
				placedSignpost.SignPostDirectionList[j].NextSignpost = GetSignpostAtGridIndexes(directionData.NextSignpostGridIndexes);
			}
		}

		TG_LevelEditorManager.Instance.SaveMapChanges();
	}

	/// <summary>
	/// Each signpost's directions are cleared through ClearReference, then the signpost is
	/// deactivated, and the list is emptied so that later placements start again from index 0.
	/// </summary>
	public void ClearLastPlacement()
	{
		//signpost
		for (int i = 0; i < m_SignpostList.Count; i++)
		{
			TG_PlacedSignpost placedSignpost = m_SignpostList[i];
			placedSignpost.ClearReference();
			placedSignpost.gameObject.SetActive(false);
		}
		
		m_SignpostList.Clear();
	}
	
	//============================================================

	public void UpdatePlacedAINodesPosY()
	{
		// Moves every signpost and waypoint to the middle of its cells at the highest vertex
		// height, using the grid's current heights.
		TG_GridManager gridManager = TG_LevelEditorManager.Instance.GridManager;
		for (int i = 0; i < m_SignpostList.Count; i++)
		{
			TG_PlacedSignpost placedSignpost = m_SignpostList[i];
			int[] occupiedGrids = placedSignpost.Data.SignpostGridIndexes;
			Vector3 upperPos = TG_GridHelper.GetMidPosBetweenGrids(gridManager.GridDataList, gridManager.Vertices, gridManager.MapWidthX, gridManager.GridSize, occupiedGrids, TG_GridHelper.TG_HeightType.HIGHEST);
			placedSignpost.transform.position = upperPos;

			for (int j = 0; j < placedSignpost.SignPostDirectionList.Count; j++)
			{
				TG_PlacedSignpostDirection directionData = placedSignpost.SignPostDirectionList[j];
				for (int k = 0; k < directionData.WaypointList.Count; k++)
				{
					TG_PlacedWaypoint waypoint = directionData.WaypointList[k];
					int[] waypointsGridIndexes = waypoint.GridIndexes;
					Vector3 posToPlace = TG_GridHelper.GetMidPosBetweenGrids(gridManager.GridDataList, gridManager.Vertices, gridManager.MapWidthX, gridManager.GridSize, waypointsGridIndexes, TG_GridHelper.TG_HeightType.HIGHEST);
					waypoint.transform.position = posToPlace;
				}
			}
		}
	}

	#endregion
}

#region DATA

/// <summary>
/// A signpost placed in the scene. It holds its serializable data, its fixed list of directions,
/// the direction currently being edited, and the materials used to tint its centre.
/// </summary>
public class TG_PlacedSignpost : MonoBehaviour
{
	[SerializeField, ReadOnly]
	private TG_PlacedSignpostData m_Data = new TG_PlacedSignpostData();

	[SerializeField]
	private List<TG_PlacedSignpostDirection> m_SignPostDirectionList = new List<TG_PlacedSignpostDirection>();

	[SerializeField, ReadOnly]
	private TG_PlacedSignpostDirection m_CurrentSignpostDirection;

	[SerializeField]
	private MeshRenderer m_CenterRenderer;

	[SerializeField]
	private Material m_DefMaterial;

	[SerializeField]
	private Material m_SelectedMaterial;

	[SerializeField]
	private Material m_AsNextSignpostMaterial;

	public TG_PlacedSignpostData      Data                   => m_Data;
	public string                     ID                     => m_Data.ID;
	public int[]                      PlacedGridIndexes      => m_Data.SignpostGridIndexes;
	public List<TG_PlacedSignpostDirection> SignPostDirectionList  => m_SignPostDirectionList;
	public TG_PlacedSignpostDirection CurrentSignpostDirection => m_CurrentSignpostDirection;


	/// <summary>
	/// Replaces the data record with a fresh one whose direction list is empty. The direction
	/// components are left as they are, and UpdateDirectionsData fills the list at save time.
	/// </summary>
	public void Init(string ID, int[] placedGridIndexes, Vector3 angle)
	{
		m_Data = new TG_PlacedSignpostData();
		m_Data.ID = ID;
		m_Data.SignpostGridIndexes = placedGridIndexes;
		m_Data.DirectionDataList = new List<TG_DirectionData>();
		m_Data.WorldAngle = angle;
		
	}

	public bool InGridIndex(int gridIndex)
	{
		for (int i = 0; i < PlacedGridIndexes.Length; i++)
		{
			if (PlacedGridIndexes[i] == gridIndex) return true;
		}
		return false;
	}

	/// <summary>
	/// The previously selected direction is always deselected first. When value is false, the
	/// direction passed in is ignored and the current direction becomes null, so SetSelected(false,
	/// dirA) leaves nothing selected.
	/// </summary>
	public void SetSelected(bool value, TG_PlacedSignpostDirection signpostDirection)
	{
		if (m_CurrentSignpostDirection) m_CurrentSignpostDirection.SetSelected(false);

		if (value)
		{
			m_CenterRenderer.material = m_SelectedMaterial;
		}
		else
		{
			m_CenterRenderer.material = m_DefMaterial;
			signpostDirection = null;
		}
		
		if(signpostDirection) signpostDirection.SetSelected(true);
		m_CurrentSignpostDirection = signpostDirection;
	}

	/// <summary>
	/// Iterates backwards so that removing an item does not skip the one after it. Renumbering uses
	/// list position, so removing the middle of three waypoints leaves the others with IDs 0 and 1.
	/// </summary>
	public void RefreshSignpostReference()
	{
		for (int i = 0; i < m_SignPostDirectionList.Count; i++)
		{
			TG_PlacedSignpostDirection signpostDirection = m_SignPostDirectionList[i];

			//remove inactive waypoints
			for (int j = signpostDirection.WaypointList.Count - 1; j >= 0; j--)
			{
				TG_PlacedWaypoint placedWaypoints = signpostDirection.WaypointList[j];
				if (!placedWaypoints.gameObject.activeInHierarchy)
				{
					signpostDirection.WaypointList.Remove(placedWaypoints);
				}
			}
			
			//update waypoint order
			for (int j = signpostDirection.WaypointList.Count - 1; j >= 0; j--)
			{
				TG_PlacedWaypoint placedWaypoints = signpostDirection.WaypointList[j];
				placedWaypoints.UpdateWaypointsIndex(j);
			}
		}
	}

	/// <summary>
	/// Builds the direction records from scratch on every call, one per live direction in list
	/// order. NextSignpostGridIndexes is set only when a link exists and otherwise stays null.
	/// </summary>
	public void UpdateDirectionsData()
	{
		m_Data.DirectionDataList = new List<TG_DirectionData>();
		for (int i = 0; i < m_SignPostDirectionList.Count; i++)
		{
			TG_PlacedSignpostDirection placedDirection = m_SignPostDirectionList[i];
			
			TG_DirectionData directionData = new TG_DirectionData();
			directionData.ID = placedDirection.ID;
			directionData.WaypointList = new List<TG_DirectionData.TG_WaypointData>();
			for (int j = 0; j < placedDirection.WaypointList.Count; j++)
			{
				int[] waypointGridIndex = placedDirection.WaypointList[j].GridIndexes;
				TG_DirectionData.TG_WaypointData waypointData = new TG_DirectionData.TG_WaypointData();
				waypointData.m_GridIndexes = waypointGridIndex;
				directionData.WaypointList.Add(waypointData);
			}

			if (placedDirection.NextSignpost)
			{
				directionData.NextSignpostGridIndexes = placedDirection.NextSignpost.PlacedGridIndexes;
			}
			
			m_Data.DirectionDataList.Add(directionData);
		}
	}

	/// <summary>
	/// Switches the centre between the next-signpost tint and the default material. This overwrites
	/// any selected tint.
	/// </summary>
	public void SetVisualAsNextSignpost(bool value)
	{
		if (value)
		{
			m_CenterRenderer.material = m_AsNextSignpostMaterial;
		}
		else
		{
			m_CenterRenderer.material = m_DefMaterial;
		}
	}

	public void ClearReference()
	{
		for (int i = 0; i < m_SignPostDirectionList.Count; i++)
		{
			m_SignPostDirectionList[i].ClearReference();
		}
	}

	/// <summary>
	/// Returns the first direction with an equal ID, or null if there is none.
	/// </summary>
	public TG_PlacedSignpostDirection GetDirectionByID(string ID)
	{
		for (int i = 0; i < m_SignPostDirectionList.Count; i++)
		{
			if (m_SignPostDirectionList[i].ID == ID)
			{
				return m_SignPostDirectionList[i];
			}
		}

		return null;
	}
}

/// <summary>
/// Serializable record of one signpost direction. It holds the direction's ID, its waypoints in
/// chain order, and the grid indexes of the linked next signpost, which is how the link is found
/// again on load.
/// </summary>
[System.Serializable]
public class TG_DirectionData
{
	[SerializeField]
	private string m_ID;

	[SerializeField]
	private List<TG_WaypointData> m_WaypointList = new List<TG_WaypointData>();
	
	[SerializeField]
	private int[] m_NextSignpostGridIndexes;

	public string ID
	{
		get => m_ID;
		set => m_ID = value;
	}
	public List<TG_WaypointData> WaypointList
	{
		get => m_WaypointList;
		set => m_WaypointList = value;
	}
	public int[] NextSignpostGridIndexes
	{
		get => m_NextSignpostGridIndexes;
		set => m_NextSignpostGridIndexes = value;
	}

	[System.Serializable]
	public class TG_WaypointData
	{
		/// <summary>
		/// The cells this waypoint occupied, as read from the live waypoint at save time.
		/// </summary>
		public    int[] m_GridIndexes;
	}
}

#endregion
