/*
 * An obstacle placed at a random height from minHeight to maxHeight on start, keeping x and z.
 */
using UnityEngine;

public class VerticalPositionedObstacle : Obstacle
{
    public float minHeight;
    public float maxHeight;

    protected override void Start()
    {
        base.Start();
        transform.position = new Vector3(transform.position.x, Random.Range(minHeight, maxHeight), transform.position.z);
    }
}
