/*
 * A chase segment of fixed length that moves left every frame and carries the tiles the spawner
 * attaches to it. Once its right end passes destroyOffset, it returns each tile to its pool and
 * deactivates itself for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using ChaseSequence;

public class ChaseWave : MonoBehaviour 
{
    public float speed;
    public float length;

    List<ChaseTile> attachedTiles = new List<ChaseTile>();
    Transform cachedTransform;

    const float destroyOffset = -5.51f;

    public float ActualSpeed { get; private set; }

    void Awake()
    {
        cachedTransform = transform;
    }

    void Start()
    {
        // ActualSpeed is the distance covered this frame, set early so the spawner can read it.
        // Speed 10, a shared speed of 1.5 and deltaTime 0.02 give 0.3 units.
        ActualSpeed = speed * ChaseSpeedController.instance.speed * Time.deltaTime;
    }
	
	void Update () 
	{
        ActualSpeed = speed * ChaseSpeedController.instance.speed * Time.deltaTime;
        //destroy if its out of view
        if (EndValue < destroyOffset)
        {
            OnReachedEnd();
        }
	}

	void LateUpdate () 
	{
        cachedTransform.Translate(-Vector2.right * ActualSpeed );
	}

    void OnReachedEnd()
    {
        attachedTiles.ForEach(t => { t.ReleaseToTilesetpool(); });
        attachedTiles.Clear();
        // Deactivated rather than destroyed, so the spawner can reactivate the same object.
        gameObject.SetActive(false);
    }

    public void AttachTile(ChaseTile tile)
    {
        tile.transform.parent = cachedTransform;
        attachedTiles.Add(tile);
    }

    /// <summary>
    /// The right edge in world x: a position of -12 with length 6 gives -6.
    /// </summary>
    public float EndValue
    {
        get
        {
            Vector3 pos = cachedTransform.position;
            return pos.x + length;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, Vector3.one * 0.1f);
        Gizmos.DrawLine(transform.position, transform.position + Vector3.right * length);
        Gizmos.DrawWireCube(transform.position + Vector3.right * length, Vector3.one * 0.4f);

        float yOffset = 2.75f;
        Gizmos.DrawLine(transform.position + Vector3.down * yOffset, transform.position + Vector3.down * yOffset + Vector3.right * length);
    }
}
