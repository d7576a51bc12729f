using UnityEngine;

public class BombfishController : MonoBehaviour
{
    public enum DirEnum { LEFT, RIGHT };
    public GameObject explosionPrefab;
    public int speed = 2;
    public DirEnum Direction;

    private bool triggered;

	// Use this for initialization
	void Start () 
	{
        // Launches the way Direction says at the given speed; FixedUpdate then turns the sprite to
        // match the actual velocity.
        GetComponent<Rigidbody2D>().velocity = (Direction == DirEnum.LEFT ? Vector2.left : Vector2.right) * speed;
	}
	
	void FixedUpdate () 
	{
        // Flip the sprite depending on movement direction
        if (GetComponent<Rigidbody2D>().velocity.x > 0 && Direction == DirEnum.LEFT)
        {
            Debug.Log(gameObject.GetHashCode() + " Turning RIGHT");
            Direction = DirEnum.RIGHT;
            // A half turn about the vertical axis mirrors the sprite. Direction is updated first
            // so the turn happens only once per change of heading.
            transform.RotateAround(transform.position, Vector3.up, 180);
        }
        if (GetComponent<Rigidbody2D>().velocity.x < 0 && Direction == DirEnum.RIGHT)
        {
            Debug.Log(gameObject.GetHashCode() + " Turning LEFT");
            Direction = DirEnum.LEFT;
            transform.RotateAround(transform.position, Vector3.up, 180);
        }
	}
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Treasure"))
        {
            Explode();
        }
    }
    void Explode()
    {
        if (!triggered)
        {
            // Set before destroying so that several treasures or explosions hitting in the same
            // step spawn only one explosion.
            triggered = true;
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
