using UnityEngine;

/// <summary>
/// Marks a tile position in a wave layout; kind picks the spawner's tileset.
/// </summary>
public class ChaseObject : MonoBehaviour
{
    public int kind;
}
