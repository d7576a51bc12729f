/*
 * Each physics step pushes the boat hull sideways from horizontal input and feeds that input to
 * the animator. While Fire1 is held, it casts a row of downward rays under the magnet box and
 * sends MagnetPull to each Treasure collider hit below the box.
 */
using UnityEngine;
using System.Collections;

public class BoatController : MonoBehaviour
{
    public static float MagnetDelta = 0.1f;
    public static float MagnetForce = 1;

    private Animator animator;
    public Rigidbody2D hull;
    public BoxCollider2D magnetBox;
    private GameObject floor;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        float dir = Input.GetAxis("Horizontal");
        hull.AddForce(new Vector2(dir, 0.0f));
        animator.SetFloat("Direction", dir);

        if (Input.GetAxis("Fire1") > 0)
        {
            // Ray length adds a full screen height (twice the orthographic half-height) to the
            // magnet's y.
            float dist = transform.position.y + magnetBox.offset.y + Camera.main.orthographicSize * 2;
            ArrayList treasures = new ArrayList();
            // With MagnetDelta 0.1, rays start at -1 and step by 0.2 across the box width.
            for (float i = -1; i <= 1; i += MagnetDelta * 2)
            {
                Vector3 source = transform.position +
                    new Vector3(Mathf.Cos(Mathf.Deg2Rad * transform.rotation.eulerAngles.y) *
                                magnetBox.offset.x + i * magnetBox.size.x / 2, magnetBox.offset.y);
                RaycastHit2D[] hit = Physics2D.RaycastAll(source, Vector3.down, dist);
                foreach (RaycastHit2D h in hit)
                {
                    if (h.collider.CompareTag("Treasure")) treasures.Add(h.collider);
                }
            }
            foreach (Collider2D t in treasures)
            {
                Debug.Log(t.gameObject);
                // Only treasures below the magnet box's height are pulled.
                if (t.transform.position.y < transform.position.y + magnetBox.offset.y)
                    t.gameObject.SendMessage("MagnetPull");
            }
        }
    }
}
