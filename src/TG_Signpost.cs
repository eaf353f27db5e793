/*
 * Represents a clickable signpost that owns a waypoint controller holding the routes that leave
 * it. The manager numbers it and calls AddDirection once per outgoing route, which spawns
 * waypoints and a direction marker. It then calls InitWaypointController and Init to register the
 * click callback. A click moves the controller to its next route and locks further clicks until
 * the world UI timer set up in SetWorldUI gives control back, then runs the callback. The signpost
 * also serves as a targetable for units and as the host of a world-space UI.
 */
using DG.Tweening;
using Pathfinding;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using Rensarex.FFT.LevelEditor;
using UnityEngine;
using UnityEngine.EventSystems;

public class TG_Signpost : MonoBehaviour, TG_ITargetable, TG_IHaveWorldObjectUI,
 IPointerEnterHandler, IPointerDownHandler, IPointerClickHandler, IPointerExitHandler
{
    [Header("Debug Variable")]
    public int signpostNumber = -1;

    [Header("Waypoints")]
    public TG_WaypointController waypointController;
    [SerializeField]
    private GameObject waypointPrefabs;
    [SerializeField]
    private GameObject waypointDirectionMarkerPrefabs;

    [Header("Grid Index")]
    [ReadOnly]
    public int[] signpostGridIndexes;

    [Header("Visual")]
    [SerializeField]
    private Renderer signpostRenderer;

    [Header("Collider")]
    [SerializeField]
    private Collider signpostCollider;

    [Header("Settings")]
    [SerializeField]
    private TG_SO_GameParameters m_GameParameter;

    [Header("UI")]
    [SerializeField]
    [ReadOnly]
    private TG_SignpostUI m_SignpostUI;

    /// <summary>
    /// Cleared by a click or by DisabledSignpost, and set again only by the timer callback given to
    /// the UI in SetWorldUI.
    /// </summary>
    private bool m_CanBeControlled = true;

    [Header("Others")]
    public Action _onClickAction = null;
    public TMPro.TextMeshPro textMesh;

    public void SetSignpostNumber(int number) {
        signpostNumber = number;
        textMesh.text = number.ToString();
    }

    private void OnDisable() {
        // Drops the UI reference so LateUpdate and HaveWorldUI treat the signpost as having no UI
        // until SetWorldUI is called again.
        m_SignpostUI = null;
    }

    private void LateUpdate() {
        if (m_SignpostUI) {
            // Keeps the world-space UI following the signpost each frame, after movement has been
            // applied.
            m_SignpostUI.UpdatePosition(transform.position, 1f);
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        m_SignpostUI.MouseHoverEvent();
    }

    public void OnPointerExit(PointerEventData eventData) {
        m_SignpostUI.MouseUnhoverEvent();
    }

    public void OnPointerDown(PointerEventData eventData) {

    }

    public void OnPointerClick(PointerEventData eventData) {
        // A click counts only while control is unlocked. It switches route, starts the cooldown
        // timer in the UI, redraws the route through the callback and records the achievement.
        if (m_CanBeControlled) {
            waypointController.ChangeCurrentWaypoint();
            m_CanBeControlled = false;
            m_SignpostUI.ShowTimer();
            _onClickAction?.Invoke();
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.CHANGE_SIGNPOST_DIR);
        }
    }

    public void Init(Action onClickAction) {
        _onClickAction = onClickAction;
    }

    public void InitWaypointController() {
        waypointController.Init();
    }

    /// <summary>
    /// Builds one outgoing route. It spawns a waypoint at the lowest point between the grids of
    /// each waypoint entry, adds a direction marker above the first waypoint, and registers the
    /// group as a player route here. If the endpoint is a signpost, the same group is also
    /// registered as an enemy route there.
    /// </summary>
    public void AddDirection(List<TG_DirectionData.TG_WaypointData> waypointDataList, TG_ITargetable waypointEndpoint, Transform directionGroupTransform, TG_MapData mapData) {
        List<TG_GridData> gridDataList = mapData.GridDataList;
        List<Vector3> mapVectorList = mapData.Vertices;
        int vertexCountOnRow = mapData.MapWidthX;
        int gridSize = mapData.GridSize;

        TG_WaypointGroup _waypointGroup = new TG_WaypointGroup();

        for (int i = 0; i < waypointDataList.Count; i++) {
            TG_DirectionData.TG_WaypointData waypointData = waypointDataList[i];
            GameObject waypointObj = GameObject.Instantiate(waypointPrefabs, directionGroupTransform);
            waypointObj.name = "Waypoint_" + i;
            // LOWEST places waypoints at ground level, while the manager places signposts with
            // HIGHEST.
            Vector3 waypointPos = TG_GridHelper.GetMidPosBetweenGrids(gridDataList, mapVectorList, vertexCountOnRow, gridSize, waypointData.m_GridIndexes, TG_GridHelper.TG_HeightType.LOWEST);
            waypointObj.transform.position = waypointPos;
            TG_Waypoint _waypoint = waypointObj.GetComponent<TG_Waypoint>();
            // The index matches the waypoint's order in the group list.
            _waypoint.waypointIndex = i;
            _waypointGroup.waypointList.Add(_waypoint);
        }

        //spawn direction marker
        GameObject directionMarker = GameObject.Instantiate(waypointDirectionMarkerPrefabs, transform);
        // Uses the first waypoint, so waypointDataList must hold at least one entry; the manager
        // only calls this when the list is not empty.
        directionMarker.transform.position = _waypointGroup.waypointList[0].GetPosition();
        // Raises the marker 4 units above the first waypoint.
        directionMarker.transform.position = new Vector3(directionMarker.transform.position.x, directionMarker.transform.position.y + 4f, directionMarker.transform.position.z);

        _waypointGroup.directionMarker = directionMarker;
        // The marker is parented to this signpost, so its local position is the offset from the
        // signpost. The sign of x or z with the other at 0 picks the facing: for example (-2, 4,
        // 0) gives a 270° turn. An offset that is not axis-aligned leaves the marker unrotated.
        Vector3 diectionMarkerDir = _waypointGroup.directionMarker.transform.localPosition;

        if (diectionMarkerDir.x < 0f && diectionMarkerDir.z == 0f) {
            //Arah kiri
            _waypointGroup.directionMarker.transform.Rotate(0f, 270f, 0f);
        } else if (diectionMarkerDir.x == 0f && diectionMarkerDir.z < 0f) {
            //Arah bawah
            _waypointGroup.directionMarker.transform.Rotate(0f, 180f, 0f);
        } else if (diectionMarkerDir.x > 0f && diectionMarkerDir.z == 0f) {
            //Arah kanan
            _waypointGroup.directionMarker.transform.Rotate(0f, 90f, 0f);
        } else if (diectionMarkerDir.x == 0f && diectionMarkerDir.z > 0f) {
            //Arah atas
            _waypointGroup.directionMarker.transform.Rotate(0f, 0f, 0f);
        }


        _waypointGroup.startPoint = this;

        // The start signpost always gets the group as a player route, whether or not there is an
        // endpoint.
        waypointController.AddWaypointGroup("PlayerUnit", _waypointGroup);
        if (waypointEndpoint != null) {
            _waypointGroup.endPoint = waypointEndpoint;
            // Exact type comparison, so only a TG_Signpost endpoint itself, not a subclass,
            // receives the group as an enemy route.
            if (waypointEndpoint.GetType() == typeof(TG_Signpost)) {
                ((TG_Signpost)waypointEndpoint).waypointController.AddWaypointGroup("EnemyUnit", _waypointGroup);
            }
        }
    }

    /// <summary>
    /// Locks clicks and hides the mesh and collider right away, then hides the UI 0.3 s later if
    /// one is still assigned.
    /// </summary>
    public void DisabledSignpost() {
        m_CanBeControlled = false;

        signpostRenderer.enabled = false;
        signpostCollider.enabled = false;
        DOVirtual.DelayedCall(0.3f, () => {
            if (m_SignpostUI) {
                m_SignpostUI.Hide();
            }
        });
    }

    public Transform GetTransform() {
        return transform;
    }

    public Vector3 GetPosition() {
        return transform.position;
    }

    public float GetHitboxHeight() {
        // The collider bounds are world-space, so this height includes the signpost's scale.
        return signpostCollider.bounds.size.y;
    }

    public bool IsDisabled(TG_Allegiance attackerAllegiance) {
        // Signposts are never reported as disabled to attackers of any allegiance.
        return false;
    }

    public void SetWorldUI(TG_WorldObjectUI signpostUI) {
        // The cast assumes the UI manager passes a TG_SignpostUI. The control delay from game
        // parameters sets how long clicks stay locked after each click.
        m_SignpostUI = (TG_SignpostUI)signpostUI;
        m_SignpostUI.Init(m_GameParameter.SIGNPOST_CONTROL_DELAY, () => {
            m_CanBeControlled = true;
        });
    }

    public string GetObjectName() {
        return this.gameObject.name;
    }

    public bool HaveWorldUI() {
        // True only after SetWorldUI and before OnDisable clears it.
        return m_SignpostUI != null;
    }
}
