/*
 * Treasure scores its value and disappears when it touches the Magnet, or vanishes unscored in the
 * Abyss.
 */
using UnityEngine;

public class TreasureController : MonoBehaviour 
{
    public AudioClip collectSound;
    public int value = 10;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void MagnetPull()
    {
        // Force is upward only; its size comes from BoatController's static values.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, BoatController.MagnetForce * BoatController.MagnetDelta));
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.gameObject);
        if (other.CompareTag("Magnet"))
        {
            // PlayClipAtPoint lets the sound outlive the object destroyed below.
            AudioSource.PlayClipAtPoint(collectSound, transform.position);
            Game.AddScore(value);
            Destroy(gameObject);
        }

        if (other.CompareTag("Abyss"))
        {
            Destroy(gameObject);
        }
    }
}
