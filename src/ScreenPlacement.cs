/*
 * Moves the object so that a chosen point of its bounds, the pivot, lands on a chosen point of the
 * main camera view, the target. GetPivot takes x and y from the bounds' centre, min or max and
 * adds pivotOffset. GetTarget turns viewport fractions into world space and adds
 * orientationOffset. Reposition runs once in Awake and, with constantSnapping on, every
 * LateUpdate, after other scripts have moved things that frame.
 */
using UnityEngine;

public class ScreenPlacement : MonoBehaviour
{
    public bool constantSnapping;
    
    public HorizontalOrientation horizontalOrientation;
    public VerticalOrientation verticalOrientation;
    public Vector2 orientationOffset;

    public HorizontalPivot horizontalPivot;
    public VerticalPivot verticalPivot;
    public Vector2 pivotOffset;

    public BoundsType boundsType;

    private void Awake()
    {
        Reposition();
    }
    
    private void LateUpdate()
    {
        if (constantSnapping)
            Reposition();
    }

    public void Reposition()
    {
        // The pivot's offset from the object's origin is subtracted from the target, e.g. a pivot
        // 1 unit right of the origin and a target at x 5 put the object at x 4.
        Vector3 pivotLocalPoint = transform.InverseTransformPoint(GetPivot());
        Vector3 targetPoint = GetTarget();
        Vector3 newPos = targetPoint - pivotLocalPoint;
        // Keeping z leaves the object's depth unchanged.
        newPos.z = transform.position.z;
        transform.position = newPos;
    }

    private Vector3 GetPivot()
    {
        Bounds b = GetBounds();
        Vector3 point = Vector3.zero;

        // Left and Right map to the bounds' min and max x.
        switch (horizontalPivot)
        {
            case HorizontalPivot.Center:
                point.x = b.center.x;
                break;
            case HorizontalPivot.Left:
                point.x = b.min.x;
                break;
            case HorizontalPivot.Right:
                point.x = b.max.x;
                break;
        }

        switch (verticalPivot)
        {
            case VerticalPivot.Center:
                point.y = b.center.y;
                break;
            case VerticalPivot.Bottom:
                point.y = b.min.y;
                break;
            case VerticalPivot.Top:
                point.y = b.max.y;
                break;
        }

        point += (Vector3)pivotOffset;
        point.z = transform.position.z;
        return point;
    }

    private Vector3 GetTarget()
    {
        Vector3 orientation = Vector3.zero;

        // Left, Bottom and None keep the 0 fraction; Center/Top, for example, gives viewport (0.5,
        // 1).
        switch (horizontalOrientation)
        {
            case HorizontalOrientation.Center:
                orientation.x = 0.5f;
                break;
            case HorizontalOrientation.Right:
                orientation.x = 1f;
                break;
        }

        switch (verticalOrientation)
        {
            case VerticalOrientation.Center:
                orientation.y = 0.5f;
                break;
            case VerticalOrientation.Top:
                orientation.y = 1f;
                break;
        }

        // Viewport fractions from 0 to 1 become world points on the main camera; the offset after
        // this is in world units.
        orientation = Camera.main.ViewportToWorldPoint(orientation);
        orientation += (Vector3)orientationOffset;
        orientation.z = transform.position.z;

        // A None axis targets the pivot itself, so that axis is not snapped.
        if (verticalOrientation == VerticalOrientation.None)
            orientation.y = GetPivot().y;

        if (horizontalOrientation == HorizontalOrientation.None)
            orientation.x = GetPivot().x;

        return orientation;
    }

    void OnDrawGizmos()
    {
        // After snapping, the two marks coincide.
        GizmosExtensions.DrawPivot(GetPivot(), 0.1f);
        GizmosExtensions.DrawPivot(GetTarget(), 0.1f);
    }

    private Bounds GetBounds()
    {
        switch (boundsType)
        {
            case BoundsType.Renderer:
                // Renderer bounds are a world-space box.
                return renderer.bounds;
        }

        throw new System.NotImplementedException("This type of BoundsType is not implemented yet!");
    }

    //
    // Enums
    //

    public enum BoundsType
    {
        Renderer,
        Collider
    }

    public enum HorizontalPivot
    {
        Center,
        Left,
        Right
    }

    public enum HorizontalOrientation
    {
        None,
        Left,
        Center,
        Right
    }

    public enum VerticalPivot
    {
        Center,
        Top,
        Bottom
    }

    public enum VerticalOrientation
    {
        None,
        Top,
        Center,
        Bottom
    }
}
