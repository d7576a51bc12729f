using UnityEngine;

public class Level {

    /// <summary>
    /// Timer starts as a copy of seconds, so a new level is ready without calling Initialize.
    /// </summary>
    public Level(int index, string name, string type, int highScore, int accessScore, int seconds)
    {
        this.Index = index;
        this.Name = name;
        this.Type = type;
        this.AccessScore = accessScore;
        this.HighScore = highScore;
        this.Score = 0;
        this.LevelTime = seconds;
        this.Timer = seconds;
    }

    /// <summary>
    /// Index is determined by the order in which levels are entered.
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    /// Name of the level is also the name of the scene.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Type is "TREASURE" or "SURVIVAL" or "BOSS".
    /// </summary>
    public string Type { get; private set; }

    /// <summary>
    /// Minimum cumulative score to access this level.
    /// </summary>
    public int AccessScore { get; private set; }

    /// <summary>
    /// High score for this level.
    /// </summary>
    public int HighScore { get; private set; }

    /// <summary>
    /// Score for this run of the level.
    /// </summary>
    public int Score { get; private set; }

    /// <summary>
    /// Maximum time to play the level in seconds.
    /// </summary>
    public int LevelTime { get; private set; }

    /// <summary>
    /// Timer keeps track of the current play time of the level.
    /// </summary>
    public float Timer { get; private set; }

    /// <summary>
    /// X and Y coordinates placing level on the map.
    /// </summary>
    public Vector2 MapPosition { get; private set; }

    /// <summary>
    /// Nothing shown sets IsOpen, so it is always false.
    /// </summary>
    public bool IsOpen { get; private set; }

    /// <summary>
    /// Resets the score and timer for a new run. HighScore is kept.
    /// </summary>
    public void Initialize()
    {
        Score = 0;
        Timer = LevelTime;
    }

    public void AddScore(int amount)
    {
        this.Score += amount;
    }

    /// <summary>
    /// Overwrites the high score even if it is higher, so callers must compare first, as Game.Save
    /// does.
    /// </summary>
    public void UpdateHighScore()
    {
        this.HighScore = this.Score;
    }

    public void Update()
    {
        // Counts down by frame time and clamps at zero.
        if (Timer > 0.0f)
        {
            Timer -= Time.deltaTime;
        }
        else
        {
            Timer = 0f;
            // Once the timer reaches zero, this runs on every frame and sends TimerEnd to the main
            // camera each time.
            Camera.main.SendMessage("TimerEnd");
        }
    }
}
