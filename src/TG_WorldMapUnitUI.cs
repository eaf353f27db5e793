/*
 * Manages the row of squad slot buttons on the world map. It creates missing slots on demand,
 * shows a squad detail panel placed just above a hovered slot, and highlights every slot whose
 * squad shares a given archetype.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_WorldMapUnitUI : MonoBehaviour
{
    public TG_SO_GameParameters gameParameters;
    [SerializeField] private GameObject worldMapUnitButtonPrefab;
    public TG_SO_SquadDatabase squadDatabase;
    [SerializeField] private TG_Inventory_SquadDetailUI cardDetailInfo;
    public Canvas mainCanvas;

    public List<TG_WorldMapUnitButtonUI> worldMapUnitButtonUIList = new List<TG_WorldMapUnitButtonUI>();

    /// <summary>
    /// Only slots past the current count are created, and extra ones are never removed. With 3
    /// existing and slotAmount 5, indexes 3 and 4 are created.
    /// </summary>
    public void CreateButtonSlot(int slotAmount)
    {
        for (int i = 0; i < slotAmount; i++)
        {
            if (i > worldMapUnitButtonUIList.Count - 1)
            {
                var go = Instantiate(worldMapUnitButtonPrefab, transform)
                    .GetComponent<TG_WorldMapUnitButtonUI>();
                go.Init(i, ShowDetailCardInfo, HideDetailCardInfo);
                worldMapUnitButtonUIList.Add(go);
            }
        }
    }

    public void ShowDetailCardInfo(int index, TG_SO_SquadData squadData)
    {
        // The panel is activated before its rect is read, then moved and filled with the hovered
        // squad.
        cardDetailInfo.gameObject.SetActive(true);
        float cardDetailInfoHeight = cardDetailInfo.GetComponent<RectTransform>().rect.height;
        float buttonHeight = worldMapUnitButtonUIList[index].GetComponent<RectTransform>().rect.height;
        
        float detailCardDistance = 10;
        // Rect heights are in canvas units, so they are scaled by the canvas scale to get world
        // offsets. A 200-high panel, an 80-high button and a scale of 0.5 give 50 + 20 + 5 = 75
        // above the button's position.
        float cardDetailInfoHeightScaled = cardDetailInfoHeight / 2 * mainCanvas.GetComponent<RectTransform>().localScale.y;
        float buttonHeightScaled = buttonHeight / 2 * mainCanvas.GetComponent<RectTransform>().localScale.y;
        float detailCardDistanceScaled = detailCardDistance * mainCanvas.GetComponent<RectTransform>().localScale.y;
        
        cardDetailInfo.transform.position = new Vector3(
            worldMapUnitButtonUIList[index].transform.position.x,
            worldMapUnitButtonUIList[index].transform.position.y
            + cardDetailInfoHeightScaled
            + buttonHeightScaled
            + detailCardDistanceScaled,
            worldMapUnitButtonUIList[index].transform.position.z);

        cardDetailInfo.AssignStats(squadData, null);
    }

    public void HideDetailCardInfo()
    {
        cardDetailInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Archetypes are compared by reference. Earlier highlights stay on until StopHighlightUnit,
    /// and passing null highlights the empty slots.
    /// </summary>
    public void StartHighlightUnit(TG_SO_UnitArchetype archetype)
    {
        foreach (var button in worldMapUnitButtonUIList)
        {
            if (button.GetAssignedSquadDataArchetype() == archetype)
            {
                button.HighlightButton();
            }
        }
    }

    public void StopHighlightUnit()
    {
        foreach (var button in worldMapUnitButtonUIList)
        {
            button.DehighlightButton();
        }
    }
}
