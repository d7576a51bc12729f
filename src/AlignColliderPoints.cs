/*
 * Snaps every point of an EdgeCollider2D to a grid of step nearestFraction once, at Start, using
 * the collider on the same object when none is assigned.
 */
using UnityEngine;

public class AlignColliderPoints : MonoBehaviour 
{
    public EdgeCollider2D edge;
    public float nearestFraction = 0.5f;

	// Use this for initialization
	void Start () 
	{
        if (!edge)
        {
            edge = GetComponent<EdgeCollider2D>();
        }
        Vector2[] points = new Vector2[edge.pointCount];

        for (int i = 0; i < edge.pointCount; i++)
        {
            Vector2 point = edge.points[i];
            // Rounds to the nearest multiple of the step: with 0.5, x = 1.3 gives Round(2.6) = 3,
            // times 0.5 = 1.5.
            point.x = Mathf.Round(point.x / nearestFraction) * nearestFraction;
            point.y = Mathf.Round(point.y / nearestFraction) * nearestFraction;
            points[i] = point;
        }
        // Only assigning the whole array back changes the collider's shape.
        edge.points = points;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
