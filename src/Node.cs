/*
 * A Node holds a position and its outgoing edges; an Edge holds a target node and the cost to
 * reach it. Edges are one-way, so PolygonGraphContainer adds one at each end to link two nodes
 * both ways.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Edge
{
    public Edge(Node endNode, float cost)
    {
        this.endNode = endNode;
        this.cost = cost;
    }
    public Node endNode { get; private set; }
    public float cost { get; private set; }
}

[System.Serializable]
public class Node
{
    public Node(Vector2 position)
    {
        this.position = position;
        edges = new List<Edge>();
    }
    public Node(Vector2 position, List<Edge> edges)
    {
        this.position = position;
        this.edges = edges;
    }

    public List<Edge> edges { get; set; }
    public Vector2 position { get; private set; }
}
