/*
 * Scrolls an obstacle left at the game's scroll speed. Once it comes within
 * spawnNewObstacleDistance of the right screen edge, it asks Game for the next obstacle, just
 * once. additionalScrollVelocity is added either at Start or at that spawn moment, chosen by the
 * flag. Past the left edge by deathDistance it destroys itself, and Stop halts it by removing its
 * body.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour, IStoppable
{
    public float deathDistance;
    public float spawnNewObstacleDistance;
    public Vector2 additionalScrollVelocity;
    public bool speedsUpOnceSpawnedAnotherObstacle;

    private bool stopped;
    private bool hasSpawnedAnotherObstacle;

    protected virtual void Start()
    {
        rigidbody2D.velocity = Vector3.left * Game.Instance.scrollSpeed;

        if (!speedsUpOnceSpawnedAnotherObstacle)
            rigidbody2D.velocity += Vector2.Scale(additionalScrollVelocity, new Vector2(-1, 1));
    }

    protected virtual void Update()
    {
        if (stopped)
            return;

        if (!hasSpawnedAnotherObstacle)
        {
            // Viewport x 1 is the right screen edge in world space; the check compares the
            // obstacle's position, not its bounds.
            if (transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.one).x + spawnNewObstacleDistance)
            {
                // The flag is set before the spawn call so each obstacle yields one follower.
                hasSpawnedAnotherObstacle = true;
                Game.SpawnAnotherObstacle();

                if (speedsUpOnceSpawnedAnotherObstacle)
                    rigidbody2D.velocity += Vector2.Scale(additionalScrollVelocity, new Vector2(-1, 1));
            }
        }

        // Viewport x 0 is the left screen edge.
        if (transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.zero).x - deathDistance)
            Destroy(gameObject);
    }

    public virtual void Stop()
    {
        stopped = true;
        Destroy(rigidbody2D);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawRay(GetBounds().max, Vector3.up * 100);
    }

    public Bounds GetBounds()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        if (renderers.Length > 0)
        {
            // Starting from the first renderer, not a default Bounds, keeps the world origin out
            // of the box; with no renderers a zero-size box at the origin is returned.
            Bounds b = new Bounds(renderers[0].bounds.center, renderers[0].bounds.size);

            foreach (Renderer rend in renderers)
                b.Encapsulate(rend.bounds);

            return b;
        }

        return new Bounds();
    }
}
