using UnityEngine;

public static class UVector2
{
    // Heading for each 45 degree sector counterclockwise from right: right, up-right, up, up-left,
    // left, down-left, down, down-right.
    private static readonly int[] sectorHeadings = { 0, 2, 3, 7, 6, 5, 4, 1 };

    /// <summary>
    /// The heading 0..7 used by CharacterHeading; the zero vector gives 4 (facing the camera).
    /// </summary>
    public static int GetHeading(this Vector2 v)
    {
        if (v.sqrMagnitude < 1e-10f)
        {
            return 4;
        }
        float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        int sector = Mathf.RoundToInt(angle / 45f);
        return sectorHeadings[(sector + 8) % 8];
    }
}
