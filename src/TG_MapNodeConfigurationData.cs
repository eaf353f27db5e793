/*
 * Serializable settings that drive map generation: grid size, per-row weighted node-type tables,
 * counted node types to scatter, fallback weights, per-row connection ranges, node types that must
 * not sit next to each other, and starting-node counts. GetConnectedNodeForYIndex resolves a row's
 * connection range from these settings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_MapNodeConfigurationData
{
    public string configID;

    [Header("Map Size"), Space(5)]
    public int mapSizeX;
    public int mapSizeY;

    [Header("Node Chances At Y(Overrides Preset and Random)"), Space(5)]
    public List<NodeChancesAtY> nodeChancesAtY;

    [Header("Node Types"), Space(5)]
    public List<NodeInfoAmount> randomNodeTypesToAssign;
    /// <summary>
    /// Weights used for a node when none of the counted types from randomNodeTypesToAssign can be
    /// placed there.
    /// </summary>
    [Header("Remaining Random Node Chances")]
    public List<NodeChances> remainingRandomNodeChances;


    [Header("Node Connections At Y(Overrides Default)"), Space(5)]
    public List<NodeConnectionsAtY> nodeConnectionsAtY;

    [Header("Non Consecutive Nodes"), Space(5)]
    public List<TG_NodeData.NODETYPE> nonConsecutiveNodeTypes;

    [Header("Variables"), Space(5)]
    public int minStartingNodeCount;
    public int maxStartingNodeCount;
    public int defaultMinConnectedNode;
    public int defaultMaxConnectedNode;

    [System.Serializable]
    public class NodeInfoAmount
    {
        public TG_NodeData.NODETYPE nodeType;
        public int minAmount;
        public int maxAmount;
    }

    [System.Serializable]
    public class NodeChances
    {
        public TG_NodeData.NODETYPE nodeType;
        public int chances;
    }

    [System.Serializable]
    public class NodeChancesAtY
    {
        public int yIndex;
        public List<NodeChances> nodeChances;
    }

    [System.Serializable]
    public class NodeConnectionsAtY
    {
        public int yIndex;
        public int overrideMinConnectedNode;
        public int overrideMaxConnectedNode;
    }


    /// <summary>
    /// Returns the first override whose yIndex matches, else the defaults; e.g. with overrides for
    /// rows 0 and 5, yIndex 3 gives (defaultMinConnectedNode, defaultMaxConnectedNode). A null
    /// nodeConnectionsAtY makes the foreach throw.
    /// </summary>
    public TG_MinMax GetConnectedNodeForYIndex(int yIndex)
    {
        foreach (var nodeConnAtY in nodeConnectionsAtY)
        {
            if (nodeConnAtY.yIndex == yIndex)
            {
                return new TG_MinMax(nodeConnAtY.overrideMinConnectedNode, nodeConnAtY.overrideMaxConnectedNode);
            }
        }

        return new TG_MinMax(defaultMinConnectedNode, defaultMaxConnectedNode);
    }

}
