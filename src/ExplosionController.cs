/*
 * Runs a blast that plays its sound, grows its circular trigger every physics step and removes
 * itself after one second, meanwhile destroying treasure and setting off fish it touches.
 */
using UnityEngine;
using System.Collections;

public class ExplosionController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        StartCoroutine("SwellUp");
        StartCoroutine("BurnDown");
	}

    IEnumerator BurnDown()
    {
        // PlayClipAtPoint lets the sound keep playing after the object is destroyed below.
        AudioSource.PlayClipAtPoint(GetComponent<AudioSource>().clip, transform.position);
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }

    IEnumerator SwellUp()
    {
        CircleCollider2D circle = GetComponent<CircleCollider2D>();
        while (gameObject)
        {
            // Grows 0.5 units per second of physics time, so the radius gains about 0.5 before
            // BurnDown destroys the object.
            circle.radius += (Time.fixedDeltaTime * 0.5f);
            yield return new WaitForFixedUpdate();
        }
    }

	// Update is called once per frame
	void Update () 
	{
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Treasure"))
        {
            Destroy(other.gameObject);
        }
        if (other.CompareTag("Fish"))
        {
            // Fish receive Explode by name, so one blast can set off others in a chain.
            other.gameObject.SendMessage("Explode");
        }
    }
}
