/*
 * Holds the game's shared state as static members: the level list, the total score and the level
 * in play. Load reads tab-separated level rows from a save (PlayerPrefs on the web player, a file
 * elsewhere) or from the bundled Levels/DATA text, builds Level objects while driving a progress
 * bar, then opens the Map scene. SelectLevel picks the level other scripts work on, and Save
 * writes every level back in the same row format so the next Load sees new high scores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public static class Game
{
    private static float version;
    private static ArrayList levels; 
    private static string savepath;

    #region PROPERTIES
    public static Level currentLevel { get; private set; }
    public static int Score { get; private set; }
    #endregion

    /// <summary>
    /// Static constructor
    /// </summary>
    static Game()
    {
        version = 0.65f;
        // With version 0.65 the file is save-0.65.data under the persistent data folder.
        savepath = string.Format("{0}/save-{1:0.00}.data", Application.persistentDataPath, version);
        levels = new ArrayList();
    }

    public static void Log(string msg)
    {
        if (Application.isWebPlayer)
        {
            // Passes the text to the page's JavaScript console.log; null becomes an empty string.
            Application.ExternalCall("console.log", msg ?? string.Empty);
        }
    }

    /// <summary>
    /// Load the game.
    /// Reads the save file and populates the arraylist of levels.
    /// </summary>
    public static IEnumerator Load(ProgressBarController progress)
    {
        progress.SendMessage("AddProgress", 5);
        yield return new WaitForSeconds(0.5f);

        Score = 0;
        string[] contents;
        if (Application.isWebPlayer)
        {
            if (PlayerPrefs.HasKey("version"))
            {
                int levelCount = PlayerPrefs.GetInt("levels");
                contents = new string[levelCount];
                for (int i = 0; i < levelCount; i++)
                {
                    contents[i] = PlayerPrefs.GetString("level" + (i + 1));
                }
            }
            else
            {
                TextAsset savedata = Resources.Load("Levels/DATA") as TextAsset;
                contents = savedata.text.Split('\n');
            }
        }
        else
        {
            // Outside the web player any PlayerPrefs are cleared, and progress comes from the save
            // file, or from the bundled data when no file exists.
            PlayerPrefs.DeleteAll();
            if (File.Exists(savepath))
            {
                contents = File.ReadAllLines(savepath);
            }
            else
            {
                TextAsset savedata = Resources.Load("Levels/DATA") as TextAsset;
                contents = savedata.text.Split('\n');
            }
        }

        progress.SendMessage("AddProgress", 10);
        // Rows are read until the first empty line; each non-comment row becomes the next level,
        // so Index is its 1-based position among rows.
        foreach (var line in contents)
        {
            // Ignore data after empty line
            if (line.Length == 0)
                break;

            // Ignore comment lines
            if (line[0] == '#')
                continue;

            // Follow the format
            // Name       TREASURE/SURVIVAL   Time   High Score   Score Required
            string[] levelData = line.Split( new char[]{'\t'}, System.StringSplitOptions.RemoveEmptyEntries);

            // Columns are name, type, seconds, high score and access score; fewer than five
            // columns or a non-numeric value throws.
            levels.Add(new Level(
                index: levels.Count + 1,
                name: levelData[0],
                type: levelData[1],            
                highScore: int.Parse(levelData[3]),
                accessScore: int.Parse(levelData[4]),
                seconds: int.Parse(levelData[2])));

            // Get a starting high score
            Score += int.Parse(levelData[3]);
            // Divides by all lines, comments included: with 5 lines each row adds 10%.
            progress.SendMessage("AddProgress", 50.0f / contents.Length);
            yield return new WaitForSeconds(0.5f);
        }

        // Tops up one percent per frame; ProgressBarController clamps the total at 100%.
        for (int i = 0; i < 100; i++)
        {
            progress.SendMessage("AddProgress", 1);
            yield return null;
        }

        yield return new WaitForSeconds(1.0f);


        Application.LoadLevel("Map");
    }

    public static void Save()
    {
        // Score is rebuilt below as the sum of all high scores, which MapLevelToken compares with
        // access scores.
        Score = 0;
        if (currentLevel.HighScore < currentLevel.Score)
        {
            currentLevel.UpdateHighScore();
        }

        if (Application.isWebPlayer)
        {
            PlayerPrefs.SetFloat("version", version);
            PlayerPrefs.SetInt("levels", levels.Count);
            // Keys level1, level2, ... match what Load reads back.
            int i = 1;
            foreach (Level l in levels)
            {
                Score += l.HighScore;
                string data = string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                    l.Name, l.Type, l.LevelTime, l.HighScore, l.AccessScore);
                PlayerPrefs.SetString("level"+i, data);
                i++;
            }
        }
        else
        {
            // Write over the file
            FileStream file = File.Create(savepath);
            StreamWriter writer = new StreamWriter(file);

            foreach (Level l in levels)
            {
                Score += l.HighScore;
                string data = string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                    l.Name, l.Type, l.LevelTime, l.HighScore, l.AccessScore);
                writer.WriteLine(data);
            }
            writer.Close();
            file.Close();
            Debug.Log("Data saved to " + savepath);
        }
    }

    public static void AddScore(int amount)
    {
        currentLevel.AddScore(amount);
    }

    /// <summary>
    /// IDs are 1-based; 0 or anything past the last level gives null, which is how SelectLevel(0)
    /// clears the selection.
    /// </summary>
    public static Level GetLevel(int ID)
    {
        if (ID < 1 || ID > levels.Count)
        {
            return null;
        }
        return levels[ID - 1] as Level;
    }

    public static void SelectLevel(int ID)
    {
        currentLevel = GetLevel(ID);
    }
}
