/*
 * Ends a level by removing the boat's BoatController, saving through Game.Save and returning to
 * the Map scene three seconds later.
 */
using UnityEngine;
using System.Collections;

public class GameplayController : MonoBehaviour 
{
    GameObject boat;

	// Use this for initialization
	void Start () 
	{
        boat = GameObject.FindGameObjectWithTag("Boat");
	}
	
	void FixedUpdate () 
	{
        GameObject[] treasures = GameObject.FindGameObjectsWithTag("Treasure");

        // No Treasure-tagged object left in a physics step starts the treasure ending.
        if (treasures.Length == 0)
        {
            StartCoroutine("TreasureEnd");
        }
	}

    /// <summary>
    /// Same steps as TreasureEnd, under the name Level.Update sends to the main camera when its
    /// timer reaches zero.
    /// </summary>
    IEnumerator TimerEnd()
    {
        Destroy(boat.GetComponent<BoatController>());
        Game.Save();
        yield return new WaitForSeconds(3);
        Application.LoadLevel("Map");
    }

    IEnumerator TreasureEnd()
    {
        Destroy(boat.GetComponent<BoatController>());
        Game.Save();
        yield return new WaitForSeconds(3);
        Application.LoadLevel("Map");
    }
}
