/*
 * Plays the built example as a separate dotnet process, feeding it commands on standard input and
 * checking the printed screen lines, sounds, errors and the files left in the test's data folder.
 * Play returns every output line, with standard error after standard output. Screens keeps only
 * lines containing " | ", which is one line per accepted command, so an index counts commands from
 * the first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the built example with its own --data folder, as a player would, and reads its lines.
public class PlayTests
{
    /// <summary>
    /// Four commands: six seconds of preloader, then the map moves the tests use to enter Bay. The
    /// Bay HUD is already on screen 3, the fourth.
    /// </summary>
    const string ToBay = "6\n1 Horizontal=1\n1 Horizontal=-1\n0.1 Fire1=1\n";
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own empty temporary data
    /// folder.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory().FullName;
    string SaveFile => Path.Combine(data, "save-0.65.data");

    string[] Play(string input, params string[] args)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "example.dll"), "--data", data }.Concat(args))
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        using Process p = Process.Start(start);
        // Standard error is drained in the background before any input is written, so that pipe
        // cannot fill and stall the child while standard output is read to the end.
        var errors = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(input);
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return (output + errors.Result).Split('\n');
    }

    // The screens alone, without the sounds and the log.
    string[] Screens(string input, params string[] args) => Play(input, args).Where(l => l.Contains(" | ")).ToArray();

    [Fact]
    public void StartFillsTheBarThenOpensTheMap()
    {
        // Five commands give five screens. Three show a rising Loading percentage, one shows
        // STARTING!, and the fifth, after six seconds in all, is the map.
        string[] lines = Screens("1\n1\n1\n1\n2\n");
        double[] shown = lines.Where(l => l.Contains("Loading... ")).Select(l => double.Parse(l.Split("Loading... ")[1].TrimEnd('%'))).ToArray();
        Assert.True(shown.Length == 3 && shown[0] < shown[1] && shown[1] < shown[2], string.Join("\n", lines));
        Assert.Contains("Preloader | LoadText: STARTING!", lines);
        Assert.StartsWith("Map | Total: 000000 |", lines[4]);
    }

    [Fact]
    public void MapTokensShowSelectAndOpenTheirLevel()
    {
        string[] lines = Screens("6\n1 Horizontal=1\n1 Horizontal=-1\n1 Vertical=1\n1 Vertical=-1\n" +
            "1 Horizontal=1\n1 Horizontal=-1\n0.1 Fire1=1\n1 Horizontal=-1\n1 Horizontal=1\n0.1 Fire1=1\n");
        Assert.Equal("Map | Total: 000000 | LevelName: UNKNOWN | Entry: ENTRY: N/A | " +
            "Token1: RGBA(0, 1, 0, 1) | Token2: RGBA(1, 0, 0, 1) | Token3: RGBA(1, 0, 0, 1)", lines[0]);
        Assert.Contains("LevelName: Bay | Entry: ENTRY: $000000", lines[2]);
        Assert.Contains("LevelName: Reef | Entry: ENTRY: $000010", lines[4]);
        Assert.Contains("LevelName: UNKNOWN | Entry: ENTRY: N/A", lines[6]);
        Assert.StartsWith("Map |", lines[7]);
        Assert.StartsWith("Reef | Level: Reef |", lines[10]);
    }

    [Fact]
    public void LevelCountsDownThenSavesAndReturnsToTheMap()
    {
        // Screen 4 is one second into Bay with 00:28 left; screen 5, 29 seconds later, reads
        // 00:00. Screen 6 is still Bay 2.9 seconds on, and screen 7, 0.2 seconds after that, is
        // the map, by which time the save file exists.
        string[] lines = Screens(ToBay + "1\n29\n2.9\n0.2\n");
        Assert.Equal("Bay | Level: Bay | Score: 00000000 | HighScore: 00000000 | Time: 00:28", lines[4]);
        Assert.EndsWith("Time: 00:00", lines[5]);
        Assert.StartsWith("Bay |", lines[6]);
        Assert.True(File.Exists(SaveFile));
        Assert.StartsWith("Map |", lines[7]);
    }

    [Fact]
    public void MagnetCollectsTreasureAndTheEmptiedLevelOpensTheNext()
    {
        string[] lines = Play(ToBay + "4 Fire1=1\n6\n");
        Assert.Contains(lines, l => l.StartsWith("PlayClipAtPoint collect"));
        Assert.Contains(lines, l => l.StartsWith("Bay | Level: Bay | Score: 00000010 |"));
        Assert.Contains("Map | Total: 000010 | LevelName: UNKNOWN | Entry: ENTRY: N/A | " +
            "Token1: RGBA(0, 1, 0, 1) | Token2: RGBA(0, 1, 0, 1) | Token3: RGBA(1, 0, 0, 1)", lines);
        // The fourth field holds Bay's high score, 10 after one treasure, which also shows as the
        // map's Total.
        Assert.Equal("Bay\tTREASURE\t30\t10\t0", File.ReadLines(SaveFile).First());
    }

    [Fact]
    public void LowerScoreKeepsTheSavedHighScore()
    {
        File.WriteAllText(SaveFile, "Bay\tTREASURE\t30\t10\t0\nReef\tTREASURE\t45\t0\t10\n");
        // A run that collects nothing leaves Bay's saved high score of 10 on screen, and the file
        // keeps both lines as they were.
        string[] lines = Screens(ToBay + "34\n");
        Assert.Contains("HighScore: 00000010", lines[3]);
        Assert.StartsWith("Map | Total: 000010 |", lines[4]);
        Assert.Equal(new[] { "Bay\tTREASURE\t30\t10\t0", "Reef\tTREASURE\t45\t0\t10" }, File.ReadAllLines(SaveFile));
    }

    [Fact]
    public void WebPlayerKeepsTheLevelsInPlayerPrefs()
    {
        Assert.Contains(Play(ToBay + "4 Fire1=1\n6\n", "--webplayer"), l => l.StartsWith("Map | Total: 000010 |"));
        Assert.False(File.Exists(SaveFile));
        // The second run reads PlayerPrefs from the same data folder, so the Total of 10 survives
        // without any save file.
        Assert.StartsWith("Map | Total: 000010 |", Screens("6\n", "--webplayer")[0]);
    }

    [Fact]
    public void LoadSkipsCommentsStopsAtTheEmptyLineAndSumsHighScores()
    {
        // The # line is skipped and the empty line ends the load, so C gets no token and Total is
        // A's 5 plus B's 7.
        File.WriteAllText(SaveFile, "# levels\nA\tTREASURE\t30\t5\t0\nB\tTREASURE\t30\t7\t12\n\nC\tTREASURE\t30\t0\t0\n");
        Assert.Equal("Map | Total: 000012 | LevelName: UNKNOWN | Entry: ENTRY: N/A | " +
            "Token1: RGBA(0, 1, 0, 1) | Token2: RGBA(0, 1, 0, 1)", Screens("6\n")[0]);
    }

    [Fact]
    public void LevelLineWithFewerThanFiveFieldsStopsTheLoad()
    {
        File.WriteAllText(SaveFile, "A\tTREASURE\t30\t0\n");
        string[] lines = Play("6\n");
        // The four-field line throws while loading. Host prints the exception to standard error,
        // and the bar stays at 15.00% after six seconds.
        Assert.StartsWith("Preloader | LoadText: Loading... 15.00%", lines[0]);
        Assert.Contains(lines, l => l.StartsWith("System.IndexOutOfRangeException"));
    }
}
