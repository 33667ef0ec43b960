/*
 * On each bad-collider hit reported by this object's ChaseObstacleCollision, shows hitRenderer
 * instead of runRenderer for switchDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class ChaseSwitchSpritesOnCollision : MonoBehaviour 
{
    public SpriteRenderer runRenderer;
    public SpriteRenderer hitRenderer;
    public float switchDuration = 0.2f;

	void Start () 
	{
        GetComponent<ChaseObstacleCollision>().OnHitBadCollider += OnHitCollider;
	}

    void OnHitCollider()
    {
        print("triggered");
        // Stopping first restarts the timer on repeated hits. The string form lets StopCoroutine
        // find the coroutine started by name.
        StopCoroutine("DoSwitch");
        StartCoroutine("DoSwitch");
    }

    IEnumerator DoSwitch()
    {
        runRenderer.enabled = false;
        hitRenderer.enabled = true;
        yield return new WaitForSeconds(switchDuration);
        runRenderer.enabled = true;
        hitRenderer.enabled = false;
    }
}
