/*
 * An obstacle that also flies along its own right axis; its Update only removes it past the left
 * edge.
 */
using UnityEngine;

public class ProjectileObstacle : Obstacle
{
    public float flightVelocity;

    protected override void Start()
    {
        base.Start();
        rigidbody2D.velocity += (Vector2)transform.right * flightVelocity;
    }

    protected override void Update()
    {
        if (transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.zero).x - deathDistance)
            Destroy(gameObject);
    }
}
