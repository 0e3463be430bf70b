/*
 * Holds a circle's center and radius and tests whether 2D points lie inside it.
 */
using UnityEngine;

public struct CircleBrush
{
    public GameObject Pointer { get; set; }
    public Vector2 Center { get; set; }
    public float Radius { get; set; }

    public CircleBrush(Vector2 center, float radius) : this()
    {
        this.Center = center;
        this.Radius = radius;
    }

    public bool Contain(Vector2 target)
    {
        // Comparing squared distances avoids a square root, and a point exactly on the edge
        // returns false.
        return Mathf.Pow(target.x - Center.x, 2) + Mathf.Pow(target.y - Center.y, 2) < Mathf.Pow(Radius, 2);
    }
}
