/*
 * A pooled tile that knows its tileset. Releasing it unparents it from its wave and pushes it back
 * into that pool, which hides it.
 */
using UnityEngine;
using ChaseSequence;

public class ChaseTile : MonoBehaviour
{
    public ChaseWaveSpawner.Tileset tileset { get; set; }

    public void ReleaseToTilesetpool()
    {
        transform.parent = null;
        tileset.PushTile(this);
    }
}
