/*
 * Builds the map's node grid as scene objects, either randomly row by row or from saved node data.
 * The grid is nodeArray[row][column]. A node's world position is startingXPos plus column times
 * xSpacing, and startingYPos plus row times ySpacing, plus a small random jitter that is saved
 * into the node's data. Random generation starts from row 0, which sets startingXPos and places a
 * single start node; each later row is grown from the nodes of the row before it, using
 * configuration supplied through Init. Reloading rebuilds the same layout and links from the saved
 * indices and offsets.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_NodeGenerator : MonoBehaviour
{
    public TG_SO_BossDatabase bossDatabase;


   private TG_MapNodeConfigurationData mapNodeConfigurationData;

    public float xSpacing = 1.5f;
    public float ySpacing = 1.5f;

    /// <summary>
    /// Sets the largest random jitter in each direction. The offset chosen is stored in the node's
    /// data, so a reload puts the node at the same spot.
    /// </summary>
    public float xOffset = 0.3f;
    public float yOffset = 0.3f;


    #region Node Scripts
    public Transform nodeGroup;

    [Space(5)]
    [Header("Prefabs")]
    public GameObject nodePrefab;
    public GameObject bossNodePrefab;

    /// <summary>
    /// World position of column 0 and row 0. startingXPos is recomputed when row 0 is generated and
    /// when loading from save data.
    /// </summary>
    public float startingXPos;
    public float startingYPos;
    #endregion Node Scripts

    public void Init(TG_MapNodeConfigurationData _mapNodeConfigurationData)
    {
        mapNodeConfigurationData = _mapNodeConfigurationData;
    }

    /// <summary>
    /// Creates rows from rowStart up to but not including rowEnd, and returns the newly created
    /// nodes for each row. Row 0 has no previous row and centres the grid: with 7 columns and
    /// xSpacing 1.5, startingXPos is -3 * 1.5 = -4.5, so column 3 sits at x 0. Calls that start
    /// past row 0 reuse the startingXPos set earlier.
    /// </summary>
    public List<List<TG_Node>> GenerateRandomNodes(TG_Node[][] nodeArray, int rowStart, int rowEnd, int randomSeed)
    {
        List<List<TG_Node>> rowNodeList = new List<List<TG_Node>>();
        for (int i = rowStart; i < rowEnd; i++)
        {
            if (i - 1 < 0)
            {
                startingXPos = -Mathf.Floor(nodeArray[0].Length / 2) * xSpacing;
                rowNodeList.Add(CreateRandomNodesForRow(i, nodeArray[i], null));
            }
            else
            {
                rowNodeList.Add(CreateRandomNodesForRow(i, nodeArray[i], nodeArray[i - 1]));
            }

        }
        return rowNodeList;
    }

    /// <summary>
    /// Adds the boss and links every existing node of row rowPosition - 2 to it, so all paths on
    /// that row end there. The boss is stored in row rowPosition - 1 at the middle column (column 3
    /// of 7), but drawn at x 0, two row spacings above the grid's last row index. rowPosition must
    /// be at least 2.
    /// </summary>
    public TG_Node GenerateBossNode(TG_Node[][] nodeArray, int rowPosition)
    {
        GameObject newNode = Instantiate(bossNodePrefab, nodeGroup);

        float yPos = startingYPos + (nodeArray.Length + 1) * ySpacing;

        TG_Node node = newNode.GetComponent<TG_Node>();
        node.transform.position = new Vector2(0, yPos);
        node.AssignNodeType(TG_NodeData.NODETYPE.BOSS);

        TG_SO_Boss soBossData = MyTools_GenericSingleton<TG_WorldMap>.Instance.GetCurrentSectorBossData();

        node.SetImage(soBossData.BossSprite);

        int nodePosition = nodeArray[0].Length / 2;
        nodeArray[rowPosition - 1][nodePosition] = node;
        node.AssignArrayIndex(nodePosition, rowPosition - 1);
        node.AssignIndexToData(nodePosition, rowPosition - 1);
        node.AssignRandomSeedsToData();

        // Every node this class creates starts with its button disabled.
        node.button.interactable = false;

        foreach (TG_Node mapNode in nodeArray[rowPosition - 2])
        {
            if (mapNode != null)
            {
                // Each link is written into the source node's saved data at once, so the save
                // lists the boss as a next node.
                mapNode.AddNextNode(node);
                mapNode.AssignNextNodesToData();
                mapNode.DrawLineToNextNode();

                node.AddPreviousNode(mapNode);
            }
        }

        return node;
    }

    /// <summary>
    /// Rebuilds in two passes. The first instantiates each saved node at its column, row and
    /// offsets. The second recreates links from saved NextNodes, which needs every target to exist
    /// already. Data objects are assigned by reference, so later changes to a node's data also
    /// change nodeDataArray. The boss is placed in nodeArray but not in the returned row lists.
    /// </summary>
    public List<List<TG_Node>> GenerateNodesFromSaveData(TG_Node[][] nodeArray, TG_NodeData[][] nodeDataArray)
    {
        List<List<TG_Node>> rowNodeList = new List<List<TG_Node>>();
        startingXPos = -Mathf.Floor(nodeDataArray[0].Length / 2) * xSpacing;
        for (int r = 0; r < nodeDataArray.Length; r++)
        {
            rowNodeList.Add(new List<TG_Node>());
            for (int c = 0; c < nodeDataArray[r].Length; c++)
            {
                TG_NodeData data = nodeDataArray[r][c];
                if(data != null)
                {
                    if(data.NodeType != TG_NodeData.NODETYPE.BOSS)
                    {
                        GameObject newNode = Instantiate(nodePrefab, nodeGroup);
                        TG_Node node = newNode.GetComponent<TG_Node>();

                        float xOffset = data.NodeXOffset;
                        float yOffset = data.NodeYOffset;

                        float xPos = startingXPos + (data.NodeXIndex * xSpacing) + xOffset;
                        float yPos = startingYPos + (data.NodeYIndex * ySpacing) + yOffset;
                        node.transform.position = new Vector2(xPos, yPos);
                        node.AssignNodeType(data.NodeType);
                        node.AssignArrayIndex(data.NodeXIndex, data.NodeYIndex);
                        node.button.interactable = false;

                        node.nodeData = data;

                        nodeArray[data.NodeYIndex][data.NodeXIndex] = node;

                        rowNodeList[r].Add(node);
                    }
                    else
                    {
                        GameObject newNode = Instantiate(bossNodePrefab, nodeGroup);

                        float yPos = startingYPos + (nodeDataArray.Length + 1) * ySpacing;

                        TG_Node node = newNode.GetComponent<TG_Node>();
                        node.transform.position = new Vector2(0, yPos);
                        node.AssignNodeType(TG_NodeData.NODETYPE.BOSS);

                        node.AssignArrayIndex(data.NodeXIndex, data.NodeYIndex);
                        node.button.interactable = false;

                        node.nodeData = data;

                        TG_SO_Boss soBossData = MyTools_GenericSingleton<TG_WorldMap>.Instance.GetCurrentSectorBossData();
                        node.SetImage(soBossData.BossSprite);


                        nodeArray[data.NodeYIndex][data.NodeXIndex] = node;
                    }
                }
            }
        }

        // Links are rebuilt only from non-boss nodes, and the boss gains its previous links here
        // as a target. Every saved (column, row) target must have been instantiated in the first
        // pass.
        for (int r = 0; r < nodeArray.Length; r++)
        {
            for (int c = 0; c < nodeArray[r].Length; c++)
            {
                if (nodeArray[r][c] != null && nodeArray[r][c].nodeData.NodeType != TG_NodeData.NODETYPE.BOSS)
                {
                    foreach (Vector2 nextNodeIndex in nodeArray[r][c].nodeData.NextNodes)
                    {
                        nodeArray[r][c].AddNextNode(nodeArray[(int)nextNodeIndex.y][(int)nextNodeIndex.x]);
                        nodeArray[(int)nextNodeIndex.y][(int)nextNodeIndex.x].AddPreviousNode(nodeArray[r][c]);
                    }
                    nodeArray[r][c].DrawLineToNextNode();
                }
            }
        }

        return rowNodeList;
    }

    /// <summary>
    /// Fills one row. Row 0 gets a single start node in the middle column. For later rows, each
    /// previous-row node is visited once in random order and linked to a count of nodes drawn from
    /// the configured range. Those nodes sit in the columns to its left, straight above and to its
    /// right. A node is created where the column is still empty and reused where an earlier link
    /// already made one, so paths can merge.
    /// </summary>
    public List<TG_Node> CreateRandomNodesForRow(int currentRowIdx, TG_Node[] currentRow, TG_Node[] previousRow)
    {
        List<TG_Node> nodeCreated = new List<TG_Node>();

        List<int> unusedNodeXPositionIdList = new List<int>();
        int r = 0;
        int c = 0;
        int i = 0;
        int minNextNode = 0;
        int maxNextNode = 0;

        int nodePerRow = currentRow.Length;

        if (previousRow == null)
        {
            TG_Node node;
            GameObject newNode;
            r = Random.Range(0, unusedNodeXPositionIdList.Count);
            // nodePerRow / 2 is integer division done before Ceil, so 7 columns and 6 columns both
            // give column 3.
            int randomPosition = (int)Mathf.Ceil(nodePerRow / 2);
            newNode = Instantiate(nodePrefab, nodeGroup);

            // Float Random.Range includes both ends, so the jitter lies within ±xOffset and
            // ±yOffset.
            float xOffset = Random.Range(-this.xOffset, this.xOffset);
            float yOffset = Random.Range(-this.yOffset, this.yOffset);
            float xPos = startingXPos + (randomPosition * xSpacing) + xOffset;
            float yPos = startingYPos + (0 * ySpacing) + yOffset;
            newNode.transform.position = new Vector2(xPos, yPos);
            node = newNode.GetComponent<TG_Node>();
            node.AssignArrayIndex(randomPosition, 0);
            currentRow[randomPosition] = node;
            node.button.interactable = false;

            node.AssignIndexToData(randomPosition, 0);
            node.AssignPositionOffsetToData(xOffset, yOffset);
            node.AssignRandomSeedsToData();
        }
        else
        {
            List<TG_Node> previousRowNodeList = new List<TG_Node>();

            for (c = 0; c < nodePerRow; c++)
            {
                if (previousRow[c] != null)
                {
                    previousRowNodeList.Add(previousRow[c]);
                }
            }

            List<int> prevRowNodeOrderList = new List<int>();

            for (c = 0; c < previousRowNodeList.Count; c++)
            {
                prevRowNodeOrderList.Add(c);
            }

            // Each pass draws one previous node that has not been visited yet, so the order is
            // shuffled and every node is visited exactly once. The order matters because later
            // visits check the links made by earlier ones.
            for (c = 0; c < previousRowNodeList.Count; c++)
            {
                unusedNodeXPositionIdList = new List<int>();

                int prevNodeOrderId = Random.Range(0, prevRowNodeOrderList.Count);
                int prevNodeOrderPosition = prevRowNodeOrderList[prevNodeOrderId];
                prevRowNodeOrderList.RemoveAt(prevNodeOrderId);

                int sameLine = previousRowNodeList[prevNodeOrderPosition].xIndex;
                int leftLine = previousRowNodeList[prevNodeOrderPosition].xIndex - 1;

                // The left column is offered only if the previous-row node there has no link to a
                // column right of its own, because that link would cross the new diagonal. For
                // example, if the node at column 2 already links to column 3, the node at column 3
                // may not link to column 2.
                if (leftLine >= 0)
                {
                    bool hasNextNodeOnRightSide = false;
                    if (previousRow[leftLine] != null)
                    {
                        foreach (TG_Node node in previousRow[leftLine].m_NextNodes)
                        {
                            if (node.xIndex > leftLine)
                            {
                                hasNextNodeOnRightSide = true;
                            }
                        }
                    }

                    if (!hasNextNodeOnRightSide)
                    {
                        unusedNodeXPositionIdList.Add(leftLine);
                    }
                }

                unusedNodeXPositionIdList.Add(sameLine);

                int rightLine = previousRowNodeList[prevNodeOrderPosition].xIndex + 1;

                // Mirror check: the right column is blocked if the node there already links to a
                // column left of its own.
                if (rightLine < nodePerRow)
                {
                    bool hasNextNodeOnLeftSide = false;
                    if (previousRow[rightLine] != null)
                    {
                        foreach (TG_Node node in previousRow[rightLine].m_NextNodes)
                        {
                            if (node.xIndex < rightLine)
                            {
                                hasNextNodeOnLeftSide = true;
                            }
                        }
                    }

                    if (!hasNextNodeOnLeftSide)
                    {
                        unusedNodeXPositionIdList.Add(rightLine);
                    }
                }



                // The link count range is read for the previous row's index.
                TG_MinMax nextNodeRange = mapNodeConfigurationData.GetConnectedNodeForYIndex(currentRowIdx-1);

                minNextNode = (int)nextNodeRange.minValue;
                maxNextNode = (int)nextNodeRange.maxValue;

                // Clamps min to the number of candidates and raises max to at least min. Integer
                // Random.Range excludes its upper bound unless both bounds are equal. With min 1,
                // max 3 and three candidates, the node gets 1 or 2 links. With min 3, max 3 and
                // two candidates, the range becomes 2 to 3, giving exactly 2.
                if (minNextNode > unusedNodeXPositionIdList.Count)
                {
                    minNextNode = unusedNodeXPositionIdList.Count;
                }

                if (maxNextNode < minNextNode)
                {
                    maxNextNode = minNextNode;
                }

                int nextNodeNumber = Random.Range(minNextNode, maxNextNode);

                for (i = 0; i < nextNodeNumber; i++)
                {
                    if (unusedNodeXPositionIdList.Count > 0)
                    {
                        // The chosen column is removed afterwards, so a node never links twice to
                        // the same column.
                        int nextNodeRandomId = Random.Range(0, unusedNodeXPositionIdList.Count);
                        int nextNodeXIndex = unusedNodeXPositionIdList[nextNodeRandomId];


                        // If the column is already filled, the existing node simply gains another
                        // previous link.
                        if (currentRow[nextNodeXIndex] == null)
                        {
                            GameObject newNode = Instantiate(nodePrefab, nodeGroup);
                            currentRow[nextNodeXIndex] = newNode.GetComponent<TG_Node>();

                            float xOffset = Random.Range(-this.xOffset, this.xOffset);
                            float yOffset = Random.Range(-this.yOffset, this.yOffset);

                            float xPos = startingXPos + (nextNodeXIndex * xSpacing) + xOffset;
                            float yPos = startingYPos + (currentRowIdx * ySpacing) + yOffset;
                            newNode.transform.position = new Vector2(xPos, yPos);
                            TG_Node node = newNode.GetComponent<TG_Node>();
                            node.AssignArrayIndex(nextNodeXIndex, currentRowIdx);
                            node.button.interactable = false;

                            node.AssignIndexToData(nextNodeXIndex, currentRowIdx);
                            node.AssignPositionOffsetToData(xOffset, yOffset);
                            node.AssignRandomSeedsToData();

                            nodeCreated.Add(node);
                        }


                        previousRowNodeList[prevNodeOrderPosition].AddNextNode(currentRow[nextNodeXIndex]);
                        currentRow[nextNodeXIndex].AddPreviousNode(previousRowNodeList[prevNodeOrderPosition]);
                        previousRowNodeList[prevNodeOrderPosition].AssignNextNodesToData();
                        unusedNodeXPositionIdList.RemoveAt(nextNodeRandomId);
                    }
                }
                // Lines are drawn once all of this node's links for the row are made.
                previousRowNodeList[prevNodeOrderPosition].DrawLineToNextNode();
            }
        }
        return nodeCreated;
    }
}
