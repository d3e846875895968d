/*
 * Finds the shortest chain of scene transitions between two scenes in the game database. initData
 * builds one DijkstraNode per scene, listing the target scenes of positions on that scene's map.
 * init then turns these lists into array-based edges stored in reverse, from target back to
 * source, each costing one. findPath spreads distances outward from the end scene over those
 * reversed edges and follows predecessor links from the start. The result lists the scenes to pass
 * through after the start, ending with the end scene. A single lazily built shared instance holds
 * the whole graph.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queue entry pairing a vertex index with the distance that vertex had when it was queued.
/// </summary>
public class qNode
{
    public int desID;
    public int cost;
    public qNode()
    {
        desID = 0;
        cost = 0;
    }
    public qNode(int vId, int cc )
    {
        desID = vId;
        cost = cc;
    }
}

/// <summary>
/// Build-time record of one scene and the scenes linked from it; duplicate links in the list are
/// kept.
/// </summary>
public class DijkstraNode
{
    public DijkstraNode()
    {
    }
    public void addRelativeScene(int sceneID)
    {
        m_relativeScenes.Add(sceneID);
    }

    public void addRelativeScenes(List<int> listScenes)
    {
        m_relativeScenes.AddRange(listScenes);
    }
    public int getSceneID()
    {
        return m_sceneID;
    }
    public void setSceneID(int sceneID)
    {
        m_sceneID = sceneID;
    }

    public List<int> getRelativeScenes()
    {
        return m_relativeScenes;
    }
    public void setRelativeScenes(List<int> listScenes)
    {
        m_relativeScenes = listScenes;
    }

    private int m_sceneID;
    private List<int> m_relativeScenes = new List<int>();
}

public class Dijkstra
{
    /// <summary>
    /// Starting distance for every vertex in findPath, marking it as not yet reached.
    /// </summary>
    private const int MAX_INF = 134217727;

    /// <summary>
    /// Maps a scene ID to a dense vertex index from 0 to n-1, assigned in first-seen order; every
    /// per-vertex array below is indexed by these.
    /// </summary>
    private Dictionary<int, int> m_idToIndexMap = new Dictionary<int, int>();

    public Dijkstra()
    {
    }

    private static Dijkstra m_instance = null;
    /// <summary>
    /// Builds the graph on the first call from MainScript.GetDataBase, so the database must be
    /// loaded by then; later database changes are not picked up.
    /// </summary>
    public static Dijkstra getInstace()
    {
        if (m_instance == null)
        {
            m_instance = new Dijkstra();
            m_instance.initData();
        }
        return m_instance;
    }

    public void initData()
    {
        List<DijkstraNode> nDataList = new List<DijkstraNode>();
        foreach (KeyValuePair< int, BaseSceneTemplate> t in  MainScript.GetDataBase.scene)
        { 
            int nSceneId = t.Key;
            DijkstraNode roadNode = new DijkstraNode();
            roadNode.setSceneID(nSceneId);

            foreach (KeyValuePair<int, BasePositionTemplate> tp in MainScript.GetDataBase.position)
            {
                // Each position on this scene's map adds its target as a link, so several
                // positions leading to the same target add duplicate links.
                if (nSceneId == tp.Value.m_nMapID)
                {
                    int nextSceneId = tp.Value.m_nTargetID;
                    roadNode.addRelativeScene(nextSceneId);
                }
            }
            nDataList.Add(roadNode);   
        }
        init(nDataList, nDataList.Count);
    }

    /// <summary>
    /// Prepends an edge to the start vertex's list: m_head holds its newest edge, m_next chains to
    /// the older one, and m_edges counts the edges added so far.
    /// </summary>
    private void addEdge(int startId, int endId, int cost)
    {
        int startIndex = findSceneIndex(startId);
        int endIndex = findSceneIndex(endId);

        m_edgePnt[m_edges] = endIndex;
        m_edgeCost[m_edges] = cost;
        m_next[m_edges] = m_head[startIndex];
        m_head[startIndex] = m_edges++;
    }

    private void addEdge(int startId, int endId)
    {
        addEdge(startId, endId, 1);
    }

    /// <summary>
    /// An unknown ID gets the next free index and is recorded, so this lookup also registers. After
    /// init every edge endpoint is already known, so no new index appears.
    /// </summary>
    private int findSceneIndex(int sceneId)
    {
        if (m_idToIndexMap.ContainsKey(sceneId))
        {
            return m_idToIndexMap[sceneId];
        }
        int tmpIndex = m_idToIndexMap.Count;
        m_idToIndexMap[sceneId] = tmpIndex;
        return tmpIndex;
    }

    /// <summary>
    /// Reverse lookup by a linear scan of the map; returns -1 if no scene has that index.
    /// </summary>
    private int findSceneId(int index)
    {
        foreach (KeyValuePair<int, int> t in m_idToIndexMap)
        {
            if (t.Value == index)
            {
                return t.Key;
            }
        }
        return -1;
    }

    private bool isValidate(int index)
    {
        return m_idToIndexMap.ContainsKey(index);
    }

    public List<int> findPath(int startId, int endId)
    {
        List<int> path = new List<int>();
        // IDs not registered by init give an empty list, the same result as when no route exists.
        if (!isValidate(startId) || !isValidate(endId))
        {
            Debug.Log("非法的起点或终点");
            return path;
        }
        int startIndex = findSceneIndex(startId);
        int endIndex = findSceneIndex(endId);

        int i;
        int j;
        qNode node;

        // Entries are appended and taken from the front without sorting, so vertices leave in
        // insertion order; with every edge costing one, this is breadth-first order.
        List<qNode> q = new List<qNode>();

        for (i = 0; i < m_vertex; i++)
        {
            m_isVisit[i] = false;
            m_preVertex[i] = -1;
            m_distance[i] = MAX_INF;
        }

        // The search starts from the end scene over reversed edges. m_distance becomes each
        // scene's distance to the end, and m_preVertex points one step closer to it.
        int start = endIndex;

        m_isVisit[endIndex] = true;
        m_distance[endIndex] = 0;

        q.Add(new qNode(endIndex, 0));

        for (i = 0; i < m_vertex; i++)
        {
            j = m_head[start];
            while (j != -1)
            {
                int id = m_edgePnt[j];
                if ((!m_isVisit[id]) && (m_distance[start] + m_edgeCost[j] < m_distance[id]))
                {
                    m_distance[id] = m_distance[start] + m_edgeCost[j];
                    q.Add(new qNode(m_edgePnt[j], (m_distance[id])));
                    m_preVertex[id] = start;
                }
                j = m_next[j];
            }
            // Drops stale entries for vertices already finalised; an empty queue means nothing
            // more is reachable.
            while (!(q.Count == 0) && m_isVisit[q[0].desID])
            {
                q.RemoveAt(0);
            }

            if (q.Count == 0)
            {
                break;
            }
            node = q[0];
            q.RemoveAt(0);
            m_isVisit[start = node.desID] = true;
        }

        // Following predecessors from the start gives the next scene first and stops after the end
        // scene, whose predecessor is -1. The start is left out, and an unreachable start or a
        // start equal to the end gives an empty list. For links A to B to C, findPath(A, C)
        // returns [B, C].
        int p = m_preVertex[startIndex];
        while (p != -1)
        {
            int sceneId = findSceneId(p);
            path.Add(sceneId);

            p = m_preVertex[p];
        }

        return path;
    }


    /// <summary>
    /// Registers every scene first, so indexes follow database order, then sizes the edge arrays by
    /// the total link count. Links to scenes missing from the map are skipped, so fewer edges than
    /// slots may be used.
    /// </summary>
    private void init(List<DijkstraNode> roads, int vertexCount)
    {
        //初始化
        m_vertex = vertexCount;
        // Room for one edge per link listed by the scenes.
        int edgeCount = 0;
        foreach (DijkstraNode t in roads)
        {
            edgeCount += t.getRelativeScenes().Count;
            findSceneIndex(t.getSceneID());
        }
        m_edgePnt = new int[edgeCount];
        m_edgeCost = new int[edgeCount];
        m_isVisit = new bool[vertexCount];
        m_distance = new int[vertexCount];
        m_preVertex = new int[vertexCount];
        m_head = new int[vertexCount];
        m_next = new int[edgeCount];

        for (int i = 0; i < vertexCount; ++i)
        {
            m_head[i] = -1;
        }

        foreach (DijkstraNode t in roads)
        {
            int start = t.getSceneID();
            List<int> listEnd  = t.getRelativeScenes();
  
            foreach (int end in listEnd )
            {
                if (m_idToIndexMap.ContainsKey(end))
                {
                    // Edges run from target to source so that findPath, starting at the end scene,
                    // walks the links backwards.
                    addEdge(end, start);
                }
            }
        }
    }

    /// <summary>
    /// Per edge: target vertex index and cost. m_next links edges that share a source, and -1 ends
    /// each list that m_head starts.
    /// </summary>
    private int[] m_edgePnt;
    private int[] m_edgeCost;
    private bool[] m_isVisit;
    private int[] m_distance;
    private int[] m_preVertex;
    private int[] m_head;
    private int[] m_next;
    private int m_vertex;
    private int m_edges;

}
