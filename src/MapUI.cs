using UnityEngine;
using UnityEngine.UI;

public class MapUI : MonoBehaviour 
{
    public Image LevelThumbnail;
    public Text LevelName;
    public Text LevelAccessScore;
    public Text CurrentScore;

	// Use this for initialization
	void Start () 
    {
        CurrentScore.text = string.Format("{0:000000}", Game.Score);
        ClearLevelInfo();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void ClearLevelInfo()
    {
        // Clears the selection as well as the text.
        Game.SelectLevel(0);
        LevelName.text = "UNKNOWN";
        LevelAccessScore.text = "ENTRY: N/A";
    }

    /// <summary>
    /// Called as a map token is selected.
    /// </summary>
    /// <param name="levelData">The map level token's level data.</param>
    void UpdateLevelInfo(Level levelData)
    {
        LevelName.text = levelData.Name;
        // Shows the access score with six digits and a leading dollar sign.
        LevelAccessScore.text = string.Format("ENTRY: ${0:000000}", levelData.AccessScore);
    }
}
