/*
 * Finds a route between the graph nodes nearest two points and returns their positions in order,
 * from the node nearest start to the one nearest end. The search keeps open and closed lists, and
 * each round expands the open node with the least cost so far plus straight-line distance to the
 * goal. Predecessors are recorded along the way for the walk back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GraphPathfinder
{
    private class NodeList : List<Node> { }

    private NodeList nodes;

    public GraphPathfinder(List<Node> nodes)
    {
        // The list is copied, though the Node objects are shared with the graph.
        this.nodes = new NodeList();
        this.nodes.AddRange(nodes);
    }
    public List<Vector2> GetPath(Vector2 start, Vector2 end)
    {
        Node startNode = FindNearestNode(start);
        Node endNode = FindNearestNode(end);

        return DerpStar(startNode, endNode);
    }

    private List<Vector2> DerpStar(Node startNode, Node endNode)
    {
        Dictionary<Node, float> dist = new Dictionary<Node, float>(nodes.Count);
        NodeList Q = nodes;

        Dictionary<Node, Node> previous = new Dictionary<Node, Node>(nodes.Count);
        foreach (Node n in Q)
        {
            previous[n] = null;
            dist[n] = float.PositiveInfinity;
        }

        List<Node> openSet = new List<Node>();
        List<Node> closedSet = new List<Node>();

        openSet.Add(startNode);
        dist[startNode] = 0;

        while (openSet.Count > 0)
        {
            Node u = null;
            float potential = float.PositiveInfinity;

            // Pick shortest-ish path (shortish since we apply a heuristic on top)
            foreach (Node n in openSet)
            {
                // With the edge lengths PolygonGraphContainer assigns, this estimate never exceeds
                // the true remaining cost.
                float heur = Vector2.Distance(endNode.position, n.position);
                if (dist[n] + heur < potential)
                {
                    potential = dist[n] + heur;
                    u = n;
                }
            }

            // The search stops when the goal is chosen, not when first reached, so a cheaper route
            // found meanwhile still replaces it.
            if (u == endNode)
                break;

            // Remove next node from openSet and visit it
            openSet.Remove(u);
            closedSet.Add(u);

            foreach (Edge neighbour in u.edges)
            {
                // Do not revisit Nodes if we have already seen them
                if (closedSet.Contains(neighbour.endNode))
                    continue;

                // If we haven't found a way to this node yet, then process this edge
                if (!openSet.Contains(neighbour.endNode))
                    openSet.Add(neighbour.endNode);

                // if we have found a shorter path to this node, update it.
                float newDist = dist[u] + neighbour.cost;
                if (newDist < dist[neighbour.endNode])
                {
                    dist[neighbour.endNode] = newDist;
                    previous[neighbour.endNode] = u;
                }
            }
        }

        // Construct the path
        List<Vector2> path = new List<Vector2>();
        Node current = endNode;
        // Walks predecessors back from the goal, then reverses; if both nearest nodes are the
        // same, the path is that one position.
        while (current != startNode)
        {
            path.Add(current.position);
            current = previous[current];
        }
        path.Add(current.position);
        path.Reverse();

        return path;
    }

    private Node FindNearestNode(Vector2 position)
    {
        Node nearest = nodes[0];
        float nearestDist = float.MaxValue;
        foreach (Node n in nodes)
        {
            float dist = Vector2.Distance(position, n.position);
            // The strict comparison keeps the earlier node on ties.
            if (nearestDist > dist)
            {
                nearest = n;
                nearestDist = dist;
            }
        }
        return nearest;
    }
}
