/*
 * Colours a map token red when the total score is below its level's access score, green otherwise,
 * and selects or clears that level as a trigger enters or leaves it.
 */
using UnityEngine;

public class MapLevelToken : MonoBehaviour 
{
    public int levelID;

    private Level levelData;

	// Use this for initialization
	void Start () 
	{
        levelData = Game.GetLevel(levelID);
        SpriteRenderer color = transform.FindChild("color").GetComponent<SpriteRenderer>();
        // Game.Score sums saved high scores, so access 100 against a total of 80 shows red.
        if (levelData.AccessScore > Game.Score)
        {
            color.color = Color.red;
        }
        else
        {
            color.color = Color.green;
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnTriggerExit2D()
    {
        GameObject HUD = GameObject.FindGameObjectWithTag("HUD");
        HUD.SendMessage("ClearLevelInfo");
        // ID 0 is out of range, so the selection becomes null.
        Game.SelectLevel(0);
    }

    void OnTriggerEnter2D()
    {
        Debug.Log("Showing level " + levelData.Name);
        GameObject HUD = GameObject.FindGameObjectWithTag("HUD");
        HUD.SendMessage("UpdateLevelInfo", levelData);
        Game.SelectLevel(levelData.Index);
    }
}
