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
            Vector2 shift = edge.points[i];
            // Snaps each coordinate to the nearest multiple of nearestFraction. Example: with 0.5,
            // 1.3 becomes 1.5.
            shift.x = Mathf.Round(shift.x / nearestFraction) * nearestFraction;
            shift.y = Mathf.Round(shift.y / nearestFraction) * nearestFraction;
            points[i] = shift;
        }
        // Points are set as a new array because editing edge.points in place does not change the
        // collider.
        edge.points = points;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
