/*
 * When the chase fails, freezes the character mover. After delay seconds it loads sceneName,
 * passing the screen point of this object plus irisWorldOffset. It subscribes in Start, using the
 * instance that ChaseProgressManager sets in Awake.
 */
using UnityEngine;
using ChaseSequence;

public class ChaseRestartSceneOnFailure : MonoBehaviour 
{
    public string sceneName;
    public Vector3 irisWorldOffset;
    public float delay = 5;
    public ChaseCharacterMover characterMover;

	void Start () 
	{
        ChaseProgressManager.instance.onChaseFailed += OnFailed;
	}

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position + irisWorldOffset, 0.1f);
    }

    void OnFailed()
    {
        characterMover.canMove = false;
        Invoke("LoadLevel", delay);
    }

    void LoadLevel()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position + irisWorldOffset);
        LevelLoadManager.LoadLevel(sceneName, pos, false);
    }
}
