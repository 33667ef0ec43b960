using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs the walkable polygon with the nodes built from its outline.
/// </summary>
public class Graph
{
    public List<Node> nodes { get; private set; }
    public Polygon polygon { get; private set; }

    public Graph(List<Node> nodes, Polygon polygon)
    {
        this.nodes = nodes;
        this.polygon = polygon;
    }


    /// Is the point in the graph, and if not, returns the nearest edge coordinate
    /// param point: The point to query.
    /// param offset: The distance from the edge of the graph to be from the edge (to entsure it doesnt walk offset)
    /// returns A valid inside point on the graph.
    public Vector2 EnsurePointInsideGraph(Vector2 point, float offset)
    {
        // Points inside are returned unchanged; outside ones move to the nearest edge point,
        // offset by offset.
        if (polygon.PointInside(point))
        {
            return point;
        }
        else
        {
            return polygon.PointOnEdgeClosest(point, offset);
        }
    }

    // Public method exposing the polygon calculation
    public Vector2 EnsureEdgePointInside(Vector2 point, float offset)
    {
        // Always snaps to the edge, even for a point already inside.
        return polygon.PointOnEdgeClosest(point, offset);
    }

    // Public method exposing the polygon calculation
    public bool LineInsideGraph(Vector2 start, Vector2 end)
    {
        return polygon.LineInside(start, end);
    }
}
