/*
 * Moves the map token with the input axes as a force and, on Fire1, loads the scene named after
 * the selected level.
 */
using UnityEngine;

public class MapPlayerToken : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	void FixedUpdate () 
	{
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");
        GetComponent<Rigidbody2D>().AddForce(new Vector2(h, v));

        if (Input.GetAxis("Fire1") > 0.0f && Game.currentLevel != null)
        {
            Application.LoadLevel(Game.currentLevel.Name);
        }
	}
}
