/*
 * Builds the walkable Graph from the first path of the PolygonCollider2D. Each vertex becomes a
 * node linked to its two outline neighbours at a cost equal to their distance. The same points,
 * with no holes, form the polygon used for inside tests. The graph is rebuilt in Awake and on each
 * gizmo draw, and a tap ending on the area walks the interactive character there when the tap
 * warrants a move.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof( PolygonCollider2D ) )]
public class PolygonGraphContainer : GraphProvider 
{
    public enum FloorTexture
    {
        Default,
        Stone,
        Wood,
        Carpet,
        Mud,
    }

    public Graph graph;

    public bool AlwaysVisible;

    public Color GraphColour = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

    [HideInInspector]
    public FloorTexture floorTexture;

    public override Graph GetGraph()
    {
        return this.graph;
    }

    void Awake()
    {
        RebuildGraph();
        // Moving z after the build leaves the nodes unchanged, since they use only x and y.
        transform.position = new Vector3(transform.position.x, transform.position.y, 1000);
    }

    void OnTouchEnd(OnTapData data)
    {
        Character character = CharacterManager.instance.interactiveCharacter;
        // Taps within 0.1 of the character, after clamping into the area, start no move.
        if (character.mover.WarrantsMove(data.worldPosition))
        {
            character.stateMachine.RunAction(new MoveToPointCharacterAction(character, data.worldPosition, true, false));
        }
    }

    void OnDrawGizmosSelected()
    {
        // The outline is drawn here only when selected; with AlwaysVisible, OnDrawGizmos draws it
        // at all times instead.
        if (!AlwaysVisible)
        {
            RebuildGraph();
            Gizmos.color = GraphColour;

            foreach (Node n in graph.nodes)
            {
                if (n.edges != null)
                {
                    foreach (Edge e in n.edges)
                    {
                        Gizmos.DrawLine( ( Vector3 ) n.position, ( Vector3 ) e.endNode.position );
                    }
                }
            }

        }
    }

    void OnDrawGizmos()
    {
        if (AlwaysVisible)
        {
            RebuildGraph();
            Gizmos.color = GraphColour;

            foreach (Node n in graph.nodes)
            {
                if (n.edges != null)
                {
                    foreach (Edge e in n.edges)
                    {
                        Gizmos.DrawLine( ( Vector3 ) n.position, ( Vector3 ) e.endNode.position );
                    }
                }
            }

        }
    }

    void RebuildGraph()
    {
        PolygonCollider2D polygonCollider = GetComponent<PolygonCollider2D>();

        List<Node> nodes = new List<Node>();
        Vector2 offsetPosition = new Vector2(transform.position.x, transform.position.y);

        Vector2[] pathPoints = polygonCollider.GetPath( 0 );
        for (int i = 0; i < pathPoints.Length; i++)
        {
            // Only the object's position is added, so rotation and scale are not applied: a point
            // (1, 2) on an object at (10, 0) becomes (11, 2).
            pathPoints[i] += offsetPosition;
        }


        foreach (Vector2 pos in pathPoints)
        {
            nodes.Add( new Node( pos ) );
        }

        // First node
        {
            // The first and last vertices are joined to close the loop, which needs at least two
            // points.
            List<Edge> edges = new List<Edge>();

            edges.Add( new Edge( nodes[1], Vector2.Distance( nodes[1].position, nodes[0].position ) ) );
            edges.Add( new Edge( nodes.GetLast(), Vector2.Distance( nodes.GetLast().position, nodes[0].position ) ) );

            nodes[0].edges = edges;
        }

        {
            List<Edge> edges = new List<Edge>();

            edges.Add( new Edge( nodes[0], Vector2.Distance( nodes[0].position, nodes.GetLast().position ) ) );
            edges.Add( new Edge( nodes[nodes.Count - 2], Vector2.Distance( nodes[nodes.Count - 2].position, nodes.GetLast().position ) ) );

            nodes.GetLast().edges = edges;
        }

        // Each middle vertex links to the one before and the one after it.
        for (int index = 1; index < nodes.Count - 1; index++)
        {
            List<Edge> edges = new List<Edge>();

            edges.Add( new Edge( nodes[index - 1], Vector2.Distance( nodes[index].position, nodes[index - 1].position ) ) );
            edges.Add( new Edge( nodes[index + 1], Vector2.Distance( nodes[index].position, nodes[index + 1].position ) ) );

            nodes[index].edges = edges;
        }



        List<Vector2> points = new List<Vector2>();
        points.AddRange( pathPoints );

        List<List<Vector2>> holes = new List<List<Vector2>>();

        this.graph = new Graph( nodes, new Polygon( points, holes ) );
    }
}
