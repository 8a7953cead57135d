/*
 * Tracks whether this trigger overlaps an object tagged Obstacle, exposed read-only through
 * HitObstacle.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{

    bool hitObstacle = false;
    public bool HitObstacle { get { return hitObstacle; } }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Obstacle"))
        {
            hitObstacle = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving any one Obstacle clears the flag, even if another is still overlapped.
        if (collision.CompareTag("Obstacle"))
        {
            hitObstacle = false;
        }
    }
}
