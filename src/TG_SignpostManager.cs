/*
 * Spawns signposts from map data, wires up their outgoing routes and draws a path line for each
 * route. Only the lines along the route currently chosen from the signpost nearest the player base
 * are shown. InitSignpost creates and registers every signpost first, because the coroutine that
 * follows looks up route endpoints by grid index in that runtime set. The coroutine then goes
 * signpost by signpost: it adds routes, waits for the path lines, disables the signpost or adds a
 * shortcut, and initialises the controller. A final trace shows the chosen lines, and every
 * signpost click runs the trace again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rensarex.FFT.LevelEditor;
using UnityEngine;
using Pathfinding;
using Sirenix.OdinInspector;

public class TG_SignpostManager : MonoBehaviour
{
    [Header("Runtime Sets")]
    [SerializeField]
    private TG_SO_SignpostRuntimeSets m_SignpostRuntimeSets;
    [SerializeField]
    private TG_SO_BuildingRuntimeSets m_BuildingRuntimeSets;

    [Header("Waypoint Line")]
    public GameObject waypointLinePrefab;
    public float lineWidth;
    public Vector3 pathOffset;
    [SerializeField]
    private Transform m_WaypointLinesHolder;
    [SerializeField]
    [ReadOnly]
    private List<GameObject> m_SpawnedLines = new List<GameObject>();

    [Header("Signposts & Waypoints")]
    public GameObject signpostPrefab;
    [SerializeField]
    private Transform signpostHolder;
    [SerializeField]
    private Transform waypointHolder;
    /// <summary>
    /// The signpost nearest the player base, where the route trace begins.
    /// </summary>
    private TG_Signpost startingSignpost;

    [SerializeField]
    [ReadOnly]
    private List<TG_PlacedSignpostData> m_PlacedSignpostDataList;

    [Header("UI")]
    [SerializeField]
    private TG_SignpostShortcutManager m_SignpostShortcutManager;

    //DEBUG
    [Header("Test")]
    public bool isTesting;
    [SerializeField]
    public List<TG_PlacedSignpostData> testSignpostsToSpawnData = new List<TG_PlacedSignpostData>();

    private void OnDisable() {
        // Clears the shared signpost set so stale signposts do not carry over.
        m_SignpostRuntimeSets.Reset();
    }

    public void InitSignpost(TG_MapData mapData) {
        List<TG_GridData> gridDataList = mapData.GridDataList;
        List<Vector3> mapVectorList = mapData.Vertices;
        int vertexCountOnRow = mapData.MapWidthX;
        int gridSize = mapData.GridSize;

        m_PlacedSignpostDataList = mapData.PlacedSignPostDataList;
        // In normal play a map without signposts ends setup early. In test mode the inspector list
        // replaces the map's list, even when the map has signposts.
        if (!isTesting) {
            if (m_PlacedSignpostDataList == null || m_PlacedSignpostDataList.Count < 1) {
                Debug.Log("No signpost on map!");
                return;
            }
        } else {
            m_PlacedSignpostDataList = testSignpostsToSpawnData;
        }

        for (int i = 0; i < m_PlacedSignpostDataList.Count; i++) {
            GameObject signpostObj = GameObject.Instantiate(signpostPrefab, signpostHolder);
            signpostObj.name = "Signpost_" + i;
            // HIGHEST raises the signpost to the top of the grids it stands between.
            Vector3 signpostPos = TG_GridHelper.GetMidPosBetweenGrids(gridDataList, mapVectorList, vertexCountOnRow, gridSize, m_PlacedSignpostDataList[i].SignpostGridIndexes, TG_GridHelper.TG_HeightType.HIGHEST);
            signpostObj.transform.position = signpostPos;
            TG_Signpost signpost = signpostObj.GetComponent<TG_Signpost>();
            signpost.signpostGridIndexes = m_PlacedSignpostDataList[i].SignpostGridIndexes;
            // The number is the spawn order and is shown on the signpost's text.
            signpost.SetSignpostNumber(i);
            m_SignpostRuntimeSets.Add(signpost);
        }

        List<TG_Building> playerBuildingList = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE);
        // Only the first player base found is used. Without one, startingSignpost stays unset and
        // the trace draws nothing.
        if (playerBuildingList.Count > 0) {
            TG_Building playerBuilding = playerBuildingList[0];
            startingSignpost = m_SignpostRuntimeSets.GetNearestSignpost(playerBuilding.transform.position);
        } else {
            Debug.LogError("Player Base Not Found!");
        }

        // Route setup waits for path searches, so it runs as a coroutine after every signpost
        // exists.
        StartCoroutine(InitPlacedSignposts(m_PlacedSignpostDataList, mapData));
    }

    public IEnumerator InitPlacedSignposts(List<TG_PlacedSignpostData> placedSignpostData, TG_MapData mapData) {

        for (int i = 0; i < placedSignpostData.Count; i++) {
            TG_PlacedSignpostData signpostData = placedSignpostData[i];

            // The start signpost is found by the same grid indexes it was spawned with, so
            // duplicate index sets in the data would resolve to one signpost.
            TG_Signpost signpostStartpoint = m_SignpostRuntimeSets.GetSignpostWithGridIndex(signpostData.SignpostGridIndexes);
            foreach (TG_DirectionData directionData in signpostData.DirectionDataList) {
                // Null when the next grid indexes match no signpost, for example a route that ends
                // at a target other than a signpost.
                TG_Signpost signpostEndpoint = m_SignpostRuntimeSets.GetSignpostWithGridIndex(directionData.NextSignpostGridIndexes);

                string nameObj = "";
                if (signpostEndpoint != null) {
                    nameObj = "FROM " + signpostStartpoint.signpostNumber + " TO " + signpostEndpoint.signpostNumber;
                } else {
                    nameObj = "FROM " + signpostStartpoint.signpostNumber + "TO" + "Last Target";
                }
                GameObject directionGroupGameobj = new GameObject(nameObj);
                directionGroupGameobj.transform.SetParent(waypointHolder);
                // Directions without waypoints get a named empty holder but no route.
                if (directionData.WaypointList.Count > 0) {
                    signpostStartpoint.AddDirection(directionData.WaypointList, signpostEndpoint, directionGroupGameobj.transform, mapData);
                }
            }

            // Waits for one signpost's lines before starting the next, so path requests are issued
            // one after another.
            yield return StartCoroutine(InitSignpost(signpostStartpoint));
        }
        //finally
        TraceWaypointRouteFromStartToFinish();
    }

    public void TraceWaypointRouteFromStartToFinish() {
        //reset line
        foreach (TG_Signpost signpost in m_SignpostRuntimeSets.GetSignpostList()) {
            // Hides the lines of every player route on every signpost before the current route is
            // redrawn.
            foreach (TG_WaypointGroup waypointGroup in signpost.waypointController.playerDirectionWaypointList) {
                waypointGroup.SetWaypointLineVisible(false);
            }
        }

        //draw the current route
        TG_Signpost currentSignpost = startingSignpost;
        // Follows the current route of each signpost to its endpoint. It stops at a non-signpost
        // endpoint, a missing endpoint, or a signpost with no player routes.
        while (currentSignpost != null) {
            currentSignpost.waypointController.currentWaypointGroup.SetWaypointLineVisible(true);

            if (currentSignpost.waypointController.currentWaypointGroup.endPoint != null
                && currentSignpost.waypointController.currentWaypointGroup.endPoint.GetType() == typeof(TG_Signpost)) {
                currentSignpost = (TG_Signpost)currentSignpost.waypointController.currentWaypointGroup.endPoint;

                if (currentSignpost.waypointController.playerDirectionWaypointList.Count == 0) {
                    break;
                }
            } else {
                break;
            }
        }
    }

    /// <summary>
    /// Draws lines for any player routes first. A signpost with one route or none offers no choice,
    /// so it is disabled; otherwise it gets a camera shortcut. Init then selects the first route
    /// and registers the trace as the click callback.
    /// </summary>
    public IEnumerator InitSignpost(TG_Signpost startpointSignpost) {
        if (startpointSignpost.waypointController.playerDirectionWaypointList.Count > 0) {
            yield return StartCoroutine(DrawLineBetweenWaypoints(startpointSignpost));
        }

        if (startpointSignpost.waypointController.playerDirectionWaypointList.Count <= 1) {
            startpointSignpost.DisabledSignpost();
        } else {
            m_SignpostShortcutManager.SpawnSignpostShortcut(startpointSignpost);
        }

        startpointSignpost.InitWaypointController();
        startpointSignpost.Init(TraceWaypointRouteFromStartToFinish);
    }

    /// <summary>
    /// For each player route, the point list is the signpost, then its waypoints, then the endpoint
    /// if there is one. A path is requested for each consecutive pair and the results are joined
    /// into one line. For example, 2 waypoints plus an endpoint give 4 points and 3 path searches.
    /// </summary>
    public IEnumerator DrawLineBetweenWaypoints(TG_Signpost startpointSignpost) {
        List<Vector3> waypointPositions = new List<Vector3>();
        foreach (TG_WaypointGroup waypointGroup in startpointSignpost.waypointController.playerDirectionWaypointList) {
            // The point list is reused, so it is cleared for each route.
            waypointPositions.Clear();

            GameObject lineObject = GameObject.Instantiate(waypointLinePrefab, m_WaypointLinesHolder);

            waypointPositions.Add(startpointSignpost.GetPosition());
            foreach (TG_Waypoint waypoint in waypointGroup.waypointList) {
                waypointPositions.Add(waypoint.GetPosition());
            }
            if (waypointGroup.endPoint != null) {
                waypointPositions.Add(waypointGroup.endPoint.GetPosition());
            }

            List<Vector3> pathPoints = new List<Vector3>();
            for (int i = 0; i < waypointPositions.Count - 1; i++) {
                ABPath p = ABPath.Construct(waypointPositions[i], waypointPositions[i + 1], null);
                AstarPath.StartPath(p);
                // Waits for the path search so vectorPath is filled in before it is read.
                yield return StartCoroutine(p.WaitForPath());

                for (int j = 0; j < p.vectorPath.Count; j++) {
                    pathPoints.Add(p.vectorPath[j]);
                }
            }

            var lineRenderer = lineObject.GetComponent<LineRenderer>();
            lineRenderer.startWidth = lineWidth;
            lineRenderer.endWidth = lineWidth;
            lineRenderer.positionCount = pathPoints.Count;

            for (int i = 0; i < pathPoints.Count; i++) {
                // Each point is shifted by pathOffset, for example to lift the line above the
                // ground.
                lineRenderer.SetPosition(i, pathPoints[i] + pathOffset);
            }

            // Lets the group toggle this line's visibility during route tracing.
            waypointGroup.AssignWaypointLine(lineRenderer);
            m_SpawnedLines.Add(lineObject);
        }
    }

    public void SetWaypointLinesVisibility(bool value) {
        // Turns every spawned line on or off together, without regard to which route is selected.
        for (int i = 0; i < m_SpawnedLines.Count; i++) {
            m_SpawnedLines[i].SetActive(value);
        }
    }
}
