using UnityEngine;

/// <summary>
/// On the runner: raises OnHitBadCollider when its 2D trigger touches an obstacle tagged badTag.
/// </summary>
public class ChaseObstacleCollision : MonoBehaviour
{
    public string badTag = "Obstacle";

    public event System.Action OnHitBadCollider;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(badTag) && OnHitBadCollider != null)
        {
            OnHitBadCollider();
        }
    }
}
