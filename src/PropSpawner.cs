/*
 * Spawns a random number of copies of a prop at random points inside this object's 2D polygon
 * collider. It keeps the copies at least minDistanceBetweenProps apart.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof( PolygonCollider2D ) )]
public class PropSpawner : MonoBehaviour
{
	public AnimationCurve propAmountProbability;
	Polygon polygon;
	public Transform propToSpawn;
	const int maxSpawnAttempts = 10;
	public float minDistanceBetweenProps = 0.2f;

	void Start()
	{
		PolygonCollider2D polygonCollider = GetComponent<PolygonCollider2D>();
		Vector2[] points = polygonCollider.GetPath( 0 );
		List<Vector2> pointsInWorldSpace = new List<Vector2>();
		Vector2 polygonPos2D = transform.GetPosition2D();
		foreach ( Vector2 point in points )
		{
			// Converts the collider path to world space by adding only the object's position.
			// Rotation and scale are not applied.
			pointsInWorldSpace.Add( point + polygonPos2D );
		}

		polygon = new Polygon( pointsInWorldSpace, new List<List<Vector2>>() );
		// The curve maps a uniform random number to a prop count, and the result is truncated to
		// an int. For example, a curve value of 2.7 gives 2 props.
		int propAmount = (int)propAmountProbability.Evaluate( Random.Range( 0f, 1f ) );
		List<Vector2> spawnedPoints = new List<Vector2>();
		// Compares squared distances so no square roots are needed. For example, a distance of 0.2
		// gives 0.04.
		float spawnDistanceSqrd = Mathf.Pow( minDistanceBetweenProps, 2 );

		for ( int i = 0; i < propAmount; i++ )
		{
			//Attempt to spawn
			for ( int j = 0; j < maxSpawnAttempts; )
			{
				Vector2 point;
				if ( polygon.RandomPointInside( out point ) )
				{
					//See if too close to other spawn points
					bool isTooCloseToOtherPoints = false;
					foreach ( Vector2 spawnedPoint in spawnedPoints )
					{
						if ( ( point - spawnedPoint ).sqrMagnitude < spawnDistanceSqrd )
						{
							isTooCloseToOtherPoints = true;
						}
					}
					if ( !isTooCloseToOtherPoints )
					{
						//Spawn
						Instantiate( propToSpawn, point, Quaternion.identity );
						spawnedPoints.Add( point );
						// Setting j to the limit ends the attempt loop after a successful spawn.
						// After 10 failed attempts, that prop is skipped.
						j = maxSpawnAttempts;
					}
					else
					{
						j++;
					}
				}
				else
				{
					j++;
				}
			}
		}
	}
}
