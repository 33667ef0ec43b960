using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A walkable area in world space: an outline with holes. Points inside the outline and outside
/// every hole are inside.
/// </summary>
public class Polygon
{
    /// <summary>
    /// How far outside the polygon the start or end of a line may lie and still count as inside.
    /// </summary>
    const float endTolerance = 0.02f;

    private List<Vector2> outline;
    // Every ring, outline first.
    private List<List<Vector2>> rings = new List<List<Vector2>>();

    public Polygon(List<Vector2> outline, List<List<Vector2>> holes)
    {
        this.outline = outline;
        rings.Add(outline);
        rings.AddRange(holes);
    }

    /// <summary>
    /// Even-odd test over all rings.
    /// </summary>
    public bool PointInside(Vector2 point)
    {
        bool inside = false;
        foreach (List<Vector2> ring in rings)
        {
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                Vector2 a = ring[i];
                Vector2 b = ring[j];
                if ((a.y > point.y) != (b.y > point.y)
                    && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
        }
        return inside;
    }

    /// <summary>
    /// The nearest point on any edge, moved offset into the walkable side. At a corner it moves
    /// along the bisector of the two edges' inward normals.
    /// </summary>
    public Vector2 PointOnEdgeClosest(Vector2 point, float offset)
    {
        float bestDistance = float.MaxValue;
        Vector2 closest = point;
        ForEachEdge((a, b, normal) =>
        {
            Vector2 c = ClosestOnSegment(point, a, b);
            float distance = (c - point).sqrMagnitude;
            if (distance < bestDistance)
            {
                bestDistance = distance;
                closest = c;
            }
        });

        // Sums the inward normals of every edge through the closest point (two at a corner).
        Vector2 inward = Vector2.zero;
        ForEachEdge((a, b, normal) =>
        {
            if ((ClosestOnSegment(closest, a, b) - closest).sqrMagnitude < 1e-10f)
            {
                inward += normal;
            }
        });
        return closest + inward.normalized * offset;
    }

    /// <summary>
    /// True when the segment from a to b stays inside. The segment is cut where it meets the
    /// boundary and each piece is tested at its middle; a piece that is outside only within
    /// endTolerance of a or b still counts as inside.
    /// </summary>
    public bool LineInside(Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        float length = ab.magnitude;
        List<float> cuts = new List<float>();
        cuts.Add(0f);
        cuts.Add(1f);
        ForEachEdge((p, q, normal) =>
        {
            Vector2 pq = q - p;
            float denominator = Cross(ab, pq);
            if (Mathf.Abs(denominator) < 1e-9f)
            {
                // Parallel: a collinear edge cuts the segment at its own end points.
                if (Mathf.Abs(Cross(p - a, ab)) < 1e-6f && length > 0)
                {
                    cuts.Add(Vector2.Dot(p - a, ab) / (length * length));
                    cuts.Add(Vector2.Dot(q - a, ab) / (length * length));
                }
                return;
            }
            float t = Cross(p - a, pq) / denominator;
            float u = Cross(p - a, ab) / denominator;
            if (u >= 0f && u <= 1f)
            {
                cuts.Add(t);
            }
        });
        cuts.Sort();

        for (int i = 0; i < cuts.Count - 1; i++)
        {
            float start = Mathf.Clamp01(cuts[i]);
            float end = Mathf.Clamp01(cuts[i + 1]);
            if (end - start <= 1e-6f)
            {
                continue;
            }
            if (!PointInside(a + ab * ((start + end) * 0.5f)))
            {
                bool touchesEnd = start == 0f || end == 1f;
                if (!touchesEnd || (end - start) * length > endTolerance)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// One try: a random point in the outline's bounds, true when it is inside.
    /// </summary>
    public bool RandomPointInside(out Vector2 point)
    {
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (Vector2 p in outline)
        {
            minX = Mathf.Min(minX, p.x);
            minY = Mathf.Min(minY, p.y);
            maxX = Mathf.Max(maxX, p.x);
            maxY = Mathf.Max(maxY, p.y);
        }
        point = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));
        return PointInside(point);
    }

    /// <summary>
    /// Calls action with each edge and its unit normal pointing into the walkable side.
    /// </summary>
    private void ForEachEdge(System.Action<Vector2, Vector2, Vector2> action)
    {
        for (int r = 0; r < rings.Count; r++)
        {
            List<Vector2> ring = rings[r];
            // The walkable side is left of a counterclockwise outline and right of a
            // counterclockwise hole.
            float side = SignedArea(ring) > 0 ? 1f : -1f;
            if (r > 0)
            {
                side = -side;
            }
            for (int i = 0; i < ring.Count; i++)
            {
                Vector2 a = ring[i];
                Vector2 b = ring[(i + 1) % ring.Count];
                Vector2 direction = (b - a).normalized;
                action(a, b, new Vector2(-direction.y, direction.x) * side);
            }
        }
    }

    private static float SignedArea(List<Vector2> ring)
    {
        float area = 0;
        for (int i = 0; i < ring.Count; i++)
        {
            area += Cross(ring[i], ring[(i + 1) % ring.Count]);
        }
        return area * 0.5f;
    }

    private static Vector2 ClosestOnSegment(Vector2 point, Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        float lengthSquared = ab.sqrMagnitude;
        if (lengthSquared == 0)
        {
            return a;
        }
        float t = Mathf.Clamp01(Vector2.Dot(point - a, ab) / lengthSquared);
        return a + ab * t;
    }

    private static float Cross(Vector2 a, Vector2 b)
    {
        return a.x * b.y - a.y * b.x;
    }
}
