/*
 * Pushes bodies inside its box trigger sideways and sets its particles to cross the box.
 */
using UnityEngine;

public class RapidsController : MonoBehaviour 
{
    public enum RapidsDirection { LEFT, RIGHT };
    private Vector2 dirVector;
    private BoxCollider2D area;
    public ParticleSystem particles;
    public float speed = 1.0f;
    public RapidsDirection direction = RapidsDirection.RIGHT;

	// Use this for initialization
	void Start () {
        area = GetComponent<BoxCollider2D>();
        particles.startSpeed = speed;
        // Lifetime is width over speed: a 4-wide box at speed 2 gives 2 seconds, enough to cross
        // it.
        particles.startLifetime = area.size.x / speed;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnTriggerStay2D(Collider2D other)
    {
        // Each physics step adds speed times fixedDeltaTime horizontally, negative for LEFT; the
        // other object needs a Rigidbody2D.
        other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(direction == RapidsDirection.RIGHT ? speed : -speed,0) * Time.fixedDeltaTime);
    }
}
