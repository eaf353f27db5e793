/*
 * Builds the map's node grid, either from a seed or from saved node data, and gives each node the
 * generator returns a type and an icon. Init must run first: it stores the configuration that
 * sizes the jagged array (mapSizeY rows of mapSizeX cells) and hands it to the node generator.
 * GenerateNodeArrayInit seeds Unity's global Random and has the generator place nodes. It then
 * assigns types in two passes: first the rows listed in the per-row chance tables, then every
 * other node, drawing from a pool of counted types filtered by the non-consecutive rule, with
 * weighted fallback chances. Finally it picks the starting and boss nodes and restores the
 * previous random state. GenerateNodeArrayFromSavedata rebuilds the grid from saved data and sets
 * each node's icon from its stored type.
 */
using MoreMountains.Feedbacks;
using System.Collections.Generic;
using UnityEngine;

public class TG_MapNodeManager : MonoBehaviour
{
    /// <summary>
    /// Set by Init and read by every generation method; calling them before Init throws on the null
    /// reference.
    /// </summary>
    TG_MapNodeConfigurationData mapNodeConfigurationData;
    public TG_NodeGenerator nodeGenerator;
    /// <summary>
    /// Jagged grid indexed [y][x]; cells without a node stay null.
    /// </summary>
    public TG_Node[][] nodeArray;

    [Sirenix.OdinInspector.BoxGroup("Node Icons")]
    [Sirenix.OdinInspector.VerticalGroup("Node Icons/Split"), Sirenix.OdinInspector.LabelWidth(100)] public Sprite startingNodeIcon;
    [Sirenix.OdinInspector.VerticalGroup("Node Icons/Split"), Sirenix.OdinInspector.LabelWidth(100)] public Sprite shopNodeIcon;
    [Sirenix.OdinInspector.VerticalGroup("Node Icons/Split"), Sirenix.OdinInspector.LabelWidth(100)] public Sprite battleNodeIcon;
    [Sirenix.OdinInspector.VerticalGroup("Node Icons/Split"), Sirenix.OdinInspector.LabelWidth(100)] public Sprite eliteNodeIcon;
    [Sirenix.OdinInspector.VerticalGroup("Node Icons/Split"), Sirenix.OdinInspector.LabelWidth(100)] public Sprite eventNodeIcon;
    [Sirenix.OdinInspector.VerticalGroup("Node Icons/Split"), Sirenix.OdinInspector.LabelWidth(100)] public Sprite restNodeIcon;

    [Space(5)]
    [Sirenix.OdinInspector.ShowInInspector, Sirenix.OdinInspector.ReadOnly] TG_Node m_StartingNode = default;
    [Sirenix.OdinInspector.ShowInInspector, Sirenix.OdinInspector.ReadOnly] TG_Node m_FinalNode = default;
    public TG_Node StartingNode { get { return m_StartingNode; } set { m_StartingNode = value; } }
    public TG_Node FinalNode { get { return m_FinalNode; } set { m_FinalNode = value; } }


    [Space(5)]
    public const int nodeIconsLabelWidth = 100;

    public void Init(TG_MapNodeConfigurationData newMapNodeConfigurationData)
    {
        mapNodeConfigurationData = newMapNodeConfigurationData;
        nodeGenerator.Init(newMapNodeConfigurationData);
    }

    public void GenerateNodeArrayInit (int randomSeed)
    {
        nodeArray = new TG_Node[mapNodeConfigurationData.mapSizeY][];

        // The global random state is saved and then reseeded, so every draw below follows
        // randomSeed. It is put back at the end, so other code using UnityEngine.Random continues
        // its own sequence.
        var prevRandState = UnityEngine.Random.state;
        UnityEngine.Random.InitState(randomSeed);

        List<TG_NodeData.NODETYPE> remainingNodeTypesToAssign = new List<TG_NodeData.NODETYPE>();
        //Create remaining node types to assign
        foreach (var nodeTypeToAssign in mapNodeConfigurationData.randomNodeTypesToAssign)
        {
            // Integer Random.Range excludes its maximum, so minAmount 2 and maxAmount 4 adds the
            // type two or three times; equal bounds add exactly minAmount copies.
            var resultingAmount = UnityEngine.Random.Range(nodeTypeToAssign.minAmount, nodeTypeToAssign.maxAmount);
            for (int i = 0; i < resultingAmount; i++)
            {
                remainingNodeTypesToAssign.Add(nodeTypeToAssign.nodeType);
            }
        }

        //initialize node array
        for (int i = 0; i < mapNodeConfigurationData.mapSizeY; i++)
        {
            nodeArray[i] = new TG_Node[mapNodeConfigurationData.mapSizeX];
        }

        // The result is used as one list of unassigned nodes per row, indexed by yIndex; the first
        // pass below removes nodes from these lists as it assigns them.
        var generatedRandomNodes = nodeGenerator.GenerateRandomNodes(nodeArray, 0, mapNodeConfigurationData.mapSizeY - 1,
            randomSeed);

        List<TG_NodeChancesAtYTempContainer> nodeChancesAtYTempList = new List<TG_NodeChancesAtYTempContainer>();

        #region Creating NodeChances At Y TempData

        // Turns each row's weights into consecutive ranges: BATTLE 3 then SHOP 1 gives BATTLE 0 to
        // 3, SHOP 3 to 4, and chancesAmount 4.
        foreach (var nodeChancesAtY in mapNodeConfigurationData.nodeChancesAtY)
        {
            TG_NodeChancesAtYTempContainer newNodeChancesAtY = new TG_NodeChancesAtYTempContainer();
            newNodeChancesAtY.yIndex = nodeChancesAtY.yIndex;

            List<TG_NodeChancesTempContainer> tempContainerCont = new List<TG_NodeChancesTempContainer>();
            int chancesAmount = 0;
            foreach (var nodeChances in nodeChancesAtY.nodeChances)
            {
                TG_NodeChancesTempContainer tempContainer = new TG_NodeChancesTempContainer();

                tempContainer.nodeType = nodeChances.nodeType;
                tempContainer.minMax = new TG_MinMax(chancesAmount, chancesAmount + nodeChances.chances);
                tempContainerCont.Add(tempContainer);

                chancesAmount += nodeChances.chances;
            }
            newNodeChancesAtY.nodeChancesTempContainer = tempContainerCont;
            newNodeChancesAtY.chancesAmount = chancesAmount;

            nodeChancesAtYTempList.Add(newNodeChancesAtY);
        }
        #endregion

        List<TG_Node> remainingNodesToAssign = new List<TG_Node>();
        #region Assigning Node Types

        //Assigning On Node Chances At Y
        foreach (TG_NodeChancesAtYTempContainer nodeChancesAtY in nodeChancesAtYTempList)
        {
            // Rows past the generated lists are skipped instead of indexed.
            if (nodeChancesAtY.yIndex >= generatedRandomNodes.Count)//Check Out Of Bounds
                continue;

            // Every node in a listed row is typed here and removed, so the second pass never sees
            // it; nodes are taken in random order.
            while (generatedRandomNodes[nodeChancesAtY.yIndex].Count > 0)
            {
                int yListIdx = UnityEngine.Random.Range(0, generatedRandomNodes[nodeChancesAtY.yIndex].Count);

                TG_Node currNode = generatedRandomNodes[nodeChancesAtY.yIndex][yListIdx];

                var chance = UnityEngine.Random.Range(0, nodeChancesAtY.chancesAmount);

                // BATTLE is kept when the draw matches no range.
                TG_NodeData.NODETYPE toAssign = TG_NodeData.NODETYPE.BATTLE;
                foreach (var nodeChances in nodeChancesAtY.nodeChancesTempContainer)
                {
                    if (nodeChances.minMax.CheckIfNumberIsBetweenMinMax(chance))
                    {
                        toAssign = nodeChances.nodeType;
                        break;
                    }
                }

                if (remainingNodeTypesToAssign.Count > 0)
                {
                    // A type chosen by a row table uses up one copy from the counted pool, so
                    // per-row types count against the totals; Remove drops the first copy and does
                    // nothing if the type is absent.
                    remainingNodeTypesToAssign.Remove(toAssign);
                }

                currNode.AssignNodeType(toAssign);
                generatedRandomNodes[nodeChancesAtY.yIndex].Remove(currNode);

                // Types without a case, such as BOSS, leave the node's sprite unchanged.
                switch (currNode.nodeData.NodeType)
                {
                    case TG_NodeData.NODETYPE.BATTLE:
                        currNode.SetImage(battleNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.SHOP:
                        currNode.SetImage(shopNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.EVENT:
                        currNode.SetImage(eventNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.ELITE:
                        currNode.SetImage(eliteNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.REST:
                        currNode.SetImage(restNodeIcon);
                        break;

                    default:
                        break;
                }
            }
        }

        //Assigning Remaining To All Generated Random Nodes
        foreach (var yNode in generatedRandomNodes)
        {
            remainingNodesToAssign.AddRange(yNode);
        }

        List<TG_NodeData.NODETYPE> nodeTypesExceptNonConsecutiveNodes = new List<TG_NodeData.NODETYPE>();

        // Nodes are typed in random order, so which neighbours already hold a type, and therefore
        // which types get excluded, depends on that order.
        while (remainingNodesToAssign.Count > 0)
        {
            int nodeIdx = UnityEngine.Random.Range(0, remainingNodesToAssign.Count);
            TG_Node currNode = remainingNodesToAssign[nodeIdx];

            if (nodeTypesExceptNonConsecutiveNodes.Count > 0)
            {
                nodeTypesExceptNonConsecutiveNodes.Clear();
            }
            // Candidates are the counted pool minus any non-consecutive type found on a next or
            // previous node. E.g. a pool of SHOP, SHOP, REST, with REST non-consecutive and a
            // previous node of type REST, leaves SHOP, SHOP. Copies stay in, so the pick favours
            // types with more copies left. An empty pool leaves the candidate list empty and sends
            // the node to the fallback.
            if (remainingNodeTypesToAssign.Count > 0)
            {
                nodeTypesExceptNonConsecutiveNodes = new List<TG_NodeData.NODETYPE>(remainingNodeTypesToAssign);
                foreach (TG_NodeData.NODETYPE nonConsecutiveNode in mapNodeConfigurationData.nonConsecutiveNodeTypes)
                {
                    foreach (TG_Node node in currNode.m_NextNodes)
                    {
                        if (node.nodeData.NodeType == nonConsecutiveNode)
                        {
                            nodeTypesExceptNonConsecutiveNodes.RemoveAll(nodeType => nodeType == nonConsecutiveNode);
                            break;
                        }
                    }
                    foreach (TG_Node node in currNode.m_PreviousNodes)
                    {
                        if (node.nodeData.NodeType == nonConsecutiveNode)
                        {
                            nodeTypesExceptNonConsecutiveNodes.RemoveAll(nodeType => nodeType == nonConsecutiveNode);
                            break;
                        }
                    }
                }
            }

            if (nodeTypesExceptNonConsecutiveNodes.Count > 0)
            {
                int randListIdx = UnityEngine.Random.Range(0, nodeTypesExceptNonConsecutiveNodes.Count);

                TG_NodeData.NODETYPE nodeTypeToAssign = nodeTypesExceptNonConsecutiveNodes[randListIdx];

                currNode.AssignNodeType(nodeTypeToAssign);
                
                // Only one copy of the assigned type leaves the pool.
                remainingNodeTypesToAssign.Remove(nodeTypesExceptNonConsecutiveNodes[randListIdx]);
            }
            else
            {
                // Fallback: the configured weights are copied so that filtering out entries leaves
                // the configuration untouched.
                List<TG_MapNodeConfigurationData.NodeChances> remainingRandomNodeChancesCopy = new List<TG_MapNodeConfigurationData.NodeChances>(mapNodeConfigurationData.remainingRandomNodeChances);
                List<TG_NodeData.NODETYPE> nonConsecutiveNodeTypesOnAdjacentNodes = new List<TG_NodeData.NODETYPE>();

                foreach (TG_NodeData.NODETYPE nonConsecutiveType in mapNodeConfigurationData.nonConsecutiveNodeTypes)
                {
                    foreach(TG_Node node in currNode.m_NextNodes)
                    {
                        if(node.nodeData.NodeType == nonConsecutiveType)
                        {
                            nonConsecutiveNodeTypesOnAdjacentNodes.Add(nonConsecutiveType);
                            break;
                        }
                    }

                    // A type already found on a next node is not searched for again among the
                    // previous nodes.
                    if (!nonConsecutiveNodeTypesOnAdjacentNodes.Contains(nonConsecutiveType))
                    {
                        foreach (TG_Node node in currNode.m_PreviousNodes)
                        {
                            if (node.nodeData.NodeType == nonConsecutiveType)
                            {
                                nonConsecutiveNodeTypesOnAdjacentNodes.Add(nonConsecutiveType);
                                break;
                            }
                        }
                    }
                }




                // Walking backwards keeps RemoveAt from shifting entries not yet checked.
                for (int i = remainingRandomNodeChancesCopy.Count - 1; i >= 0; i--)
                {
                    if (nonConsecutiveNodeTypesOnAdjacentNodes.Contains(remainingRandomNodeChancesCopy[i].nodeType))
                    {
                        remainingRandomNodeChancesCopy.RemoveAt(i);
                    }
                }

                var nodeChancesList = GetRandomNodeChancesList(remainingRandomNodeChancesCopy);

                // The last range's maxValue is the total weight, so the draw runs from 0 to total
                // minus one; if filtering removed every entry, indexing the last element throws.
                var chanceToBeAssigned = UnityEngine.Random.Range(0, (int)nodeChancesList[nodeChancesList.Count - 1].minMax.maxValue);
                TG_NodeData.NODETYPE resultingNodeType = TG_NodeData.NODETYPE.BATTLE;
                // Without a break, the last entry whose range contains the draw is the one kept.
                foreach (var nodeChances in nodeChancesList)
                {
                    if (nodeChances.minMax.CheckIfNumberIsBetweenMinMax(chanceToBeAssigned))
                    {
                        resultingNodeType = nodeChances.nodeType;
                    }
                }

                currNode.AssignNodeType(resultingNodeType);
            }
            switch (currNode.nodeData.NodeType)
            {
                case TG_NodeData.NODETYPE.BATTLE:
                    currNode.SetImage(battleNodeIcon);
                    break;
                case TG_NodeData.NODETYPE.SHOP:
                    currNode.SetImage(shopNodeIcon);
                    break;
                case TG_NodeData.NODETYPE.EVENT:
                    currNode.SetImage(eventNodeIcon);
                    break;
                case TG_NodeData.NODETYPE.ELITE:
                    currNode.SetImage(eliteNodeIcon);
                    break;
                case TG_NodeData.NODETYPE.REST:
                    currNode.SetImage(restNodeIcon);
                    break;

                default:
                    break;
            }

            // nodeIdx is still valid here because the list has not changed since the node was
            // picked.
            remainingNodesToAssign.RemoveAt(nodeIdx);
        }
        #endregion

        //Asssigning Starting Node
        for (int i = 0; i < mapNodeConfigurationData.mapSizeX; i++)
        {
            if (nodeArray[0][i] != null)
            {
                StartingNode = nodeArray[0][i];
            }
        }
        StartingNode.SetImage(startingNodeIcon);

        // The boss node comes from the generator after typing, so it is not part of either
        // assignment pass.
        FinalNode = nodeGenerator.GenerateBossNode(nodeArray, mapNodeConfigurationData.mapSizeY);

        UnityEngine.Random.state = prevRandState;

    }

    /// <summary>
    /// Builds the same consecutive ranges as the per-row tables: weights EVENT 2, REST 5 give EVENT
    /// 0 to 2 and REST 2 to 7. An empty input returns an empty list.
    /// </summary>
    private List<TG_NodeChancesTempContainer> GetRandomNodeChancesList(List<TG_MapNodeConfigurationData.NodeChances> nodeChancesList)
    {
        List<TG_NodeChancesTempContainer> nodeChancesTempContaiers = new List<TG_NodeChancesTempContainer>();

        var chancesAmount = 0;

        foreach (var nodeChances in nodeChancesList)
        {
            TG_NodeChancesTempContainer tempContainer = new TG_NodeChancesTempContainer();

            tempContainer.nodeType = nodeChances.nodeType;
            tempContainer.minMax = new TG_MinMax(chancesAmount, chancesAmount + nodeChances.chances);
            nodeChancesTempContaiers.Add(tempContainer);

            chancesAmount += nodeChances.chances;
        }

        return nodeChancesTempContaiers;
    }

    /// <summary>
    /// Needs Init first for the grid size. The generator fills nodeArray from the saved data and
    /// returns the created nodes grouped in lists, and each of them gets the icon for its stored
    /// type.
    /// </summary>
    public void GenerateNodeArrayFromSavedata(TG_NodeData[][] nodeDataArray)
    {
        nodeArray = new TG_Node[mapNodeConfigurationData.mapSizeY][];

        for (int i = 0; i < mapNodeConfigurationData.mapSizeY; i++)
        {
            nodeArray[i] = new TG_Node[mapNodeConfigurationData.mapSizeX];
        }

        var resultingNodes = nodeGenerator.GenerateNodesFromSaveData(nodeArray, nodeDataArray);

        for (int i = 0; i < resultingNodes.Count; i++)
        {
            for (int j = 0; j < resultingNodes[i].Count; j++)
            {
                switch (resultingNodes[i][j].nodeData.NodeType)
                {
                    case TG_NodeData.NODETYPE.BATTLE:
                        resultingNodes[i][j].SetImage(battleNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.SHOP:
                        resultingNodes[i][j].SetImage(shopNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.EVENT:
                        resultingNodes[i][j].SetImage(eventNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.ELITE:
                        resultingNodes[i][j].SetImage(eliteNodeIcon);
                        break;
                    case TG_NodeData.NODETYPE.REST:
                        resultingNodes[i][j].SetImage(restNodeIcon);
                        break;
                    default:
                        break;
                }
            }
        }

        // As in seeded generation, the highest-x node of row 0 becomes the start.
        for (int i = 0; i < mapNodeConfigurationData.mapSizeX; i++)
        {
            if (nodeArray[0][i] != null)
            {
                StartingNode = nodeArray[0][i];
            }
        }
        StartingNode.SetImage(startingNodeIcon);


        // The boss is sought in the row at nodeDataArray.Length - 1, so the saved data must have
        // no more rows than mapSizeY; if no BOSS is found, FinalNode keeps its earlier value.
        for (int i = 0; i < mapNodeConfigurationData.mapSizeX; i++)
        {
            if (nodeArray[nodeDataArray.Length - 1][i] != null)
            {
                if (nodeArray[nodeDataArray.Length - 1][i].nodeData.NodeType == TG_NodeData.NODETYPE.BOSS)
                {
                    FinalNode = nodeArray[nodeDataArray.Length - 1][i];
                }
            }
        }
    }

    /// <summary>
    /// A per-row weight table after conversion; chancesAmount is the summed weight that bounds the
    /// draw.
    /// </summary>
    public class TG_NodeChancesAtYTempContainer
    {
        public int yIndex;
        public int chancesAmount;
        public List<TG_NodeChancesTempContainer> nodeChancesTempContainer;
    }

    /// <summary>
    /// One type with its slice of the cumulative weight range.
    /// </summary>
    public class TG_NodeChancesTempContainer
    {
        public TG_NodeData.NODETYPE nodeType;
        public TG_MinMax minMax;
    }

    /// <summary>
    /// Builds a text picture of the grid: [2] for a BOSS node, [1] for any other node, [0] for an
    /// empty cell. Each row is prepended, so row 0 ends up as the last line.
    /// </summary>
    public void DebugCurrentNodeArray()
    {
        string nodeArrayPrintString = "";
        string nodeArrayXString = "";
        string nodeString = "";

        for (int i = 0; i < mapNodeConfigurationData.mapSizeY; i++)
        {
            nodeArrayXString = "";
            for (int j = 0; j < mapNodeConfigurationData.mapSizeX; j++)
            {
                if (nodeArray[i][j] != null)
                {
                    if(nodeArray[i][j].nodeData.NodeType == TG_NodeData.NODETYPE.BOSS)
                    {
                        nodeString = "[2]";
                    }
                    else
                    {
                        nodeString = "[1]";
                    }
                }
                else
                {
                    nodeString = "[0]";
                }

                nodeArrayXString += nodeString;
            }

            nodeArrayPrintString = nodeArrayXString + "\n" + nodeArrayPrintString;
        }
    }

}
