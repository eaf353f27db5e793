/*
 * A clickable map node that keeps its save data, its links to previous and next nodes, and its
 * grid index. Clicks play a button sound and ask the world map to move here. The data functions
 * copy runtime state into nodeData, and the navigation functions let a controller step between the
 * nodes reachable next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TG_Node : MonoBehaviour
{
    public TG_NodeData nodeData = new TG_NodeData();

    public List<TG_Node> m_PreviousNodes = new List<TG_Node>();
    public List<TG_Node> m_NextNodes = new List<TG_Node>();

    public TG_DrawLine drawLine;

    public int xIndex;
    public int yIndex;
    public Button button;
    public Image nodeImage;
    private void Awake()
    {
        // Added in Awake, before Start adds the move listener.
        button.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
    }
    private void Start()
    {
        button.onClick.AddListener(() =>
        {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.MoveToNode(this);
        });

        gameObject.SetActive(true);
    }

    public void AssignArrayIndex(int xIdx, int yIdx)
    {
        xIndex = xIdx;
        yIndex = yIdx;
    }

    public void SetImage(Sprite image)
    {
        nodeImage.sprite = image;
    }

    #region Node Connection Functions
    /// <summary>
    /// Existing links are ignored, so linking the same pair twice adds no second entry or line.
    /// </summary>
    public void AddNextNode(TG_Node node)
    {
        if(!m_NextNodes.Contains(node))
        {
            m_NextNodes.Add(node);
        }
    }
    public void AddPreviousNode(TG_Node node)
    {
        if(!m_PreviousNodes.Contains(node))
        {
            m_PreviousNodes.Add(node);
        }
    }

    public void DrawLineToNextNode()
    {
        foreach (var node in m_NextNodes)
        {
            drawLine.DrawLineConnector(transform.localPosition, node.gameObject.transform.localPosition);
        }
    }

    #endregion

    #region Node Data Functions
    public void AssignNodeType(TG_NodeData.NODETYPE nodeType)
    {
        nodeData.NodeType = nodeType;
    }

    public void AssignIndexToData(int x, int y)
    {
        nodeData.NodeXIndex = x;
        nodeData.NodeYIndex = y;
    }

    /// <summary>
    /// Reads each next node's stored indices, so AssignIndexToData must have run on those nodes
    /// first; the list is rebuilt on each call.
    /// </summary>
    public void AssignNextNodesToData()
    {
        nodeData.NextNodes = new List<Vector2>();
        foreach (var node in m_NextNodes)
        {
            nodeData.NextNodes.Add(new Vector2(node.nodeData.NodeXIndex, node.nodeData.NodeYIndex));
        }
    }

    public void AssignPositionOffsetToData(float x, float y)
    {
        nodeData.NodeXOffset = x;
        nodeData.NodeYOffset = y;
    }

    public void AssignRandomSeedsToData()
    {
        nodeData.GenerateRandomSeeds();
    }


    #endregion

    /// <summary>
    /// With two or more next nodes, each gets explicit navigation: right selects the node before it
    /// in m_NextNodes, left the one after. With three, node 1 goes right to node 0 and left to node
    /// 2. A single next node is left untouched, and up and down are left unset.
    /// </summary>
    public void SetNextNodeNavigation()
    {
        int nextNodeCount = m_NextNodes.Count;
        if (nextNodeCount > 1)
        {
            for (int i = 0; i < nextNodeCount; i++)
            {
                var prevNodeIdx = i - 1;
                var nextNodeIdx = i + 1;

                Navigation resultingNavigation = new Navigation();
                resultingNavigation.mode = Navigation.Mode.Explicit;
                if (prevNodeIdx >= 0)
                {
                    resultingNavigation.selectOnRight = m_NextNodes[prevNodeIdx].button;
                }
                if (nextNodeIdx < nextNodeCount)
                {
                    resultingNavigation.selectOnLeft = m_NextNodes[nextNodeIdx].button;
                }

                m_NextNodes[i].button.navigation = resultingNavigation;
            }
        }
    }

    /// <summary>
    /// Gives focus to the first next node, if there is one.
    /// </summary>
    public void SelectNextNode()
    {
        if (m_NextNodes.Count >= 1)
        {
            m_NextNodes[0].button.Select();
        }
    }


}
