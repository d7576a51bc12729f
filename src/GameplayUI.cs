/*
 * Shows the running level's name, score, high score and countdown, and ticks that level's timer
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayUI : MonoBehaviour
{
    public Text levelInfoTextBox;
    public Text HighScoreBox;
    public Text ScoreBox;
    public Text TimerBox;

    // Use this for initialization
    void Start()
    {
        // Opening a level scene with nothing selected falls back to level 1.
        if (Game.currentLevel == null)
        {
            Game.SelectLevel(1);
        }

        // Resets score and timer so each run starts from LevelTime.
        Game.currentLevel.Initialize();
        levelInfoTextBox.text = Game.currentLevel.Name;
        ScoreBox.text = string.Format("{0:00000000}", Game.currentLevel.Score);
        HighScoreBox.text = string.Format("{0:00000000}", Game.currentLevel.HighScore);
        // Minutes and seconds: a timer of 125.4 shows 02:05.
        TimerBox.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(Game.currentLevel.Timer / 60), Mathf.FloorToInt(Game.currentLevel.Timer % 60));
    }

    // Update is called once per frame
    void Update()
    {
        // Level.Update counts down and, at zero, sends TimerEnd to the main camera.
        Game.currentLevel.Update();
    }

    void FixedUpdate()
    {
        ScoreBox.text = string.Format("{0:00000000}", Game.currentLevel.Score);
        TimerBox.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(Game.currentLevel.Timer / 60), Mathf.FloorToInt(Game.currentLevel.Timer % 60));
    }
}
