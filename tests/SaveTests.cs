/*
 * Save tests run SaveLoad and Score against a per-test temporary data folder. They write progress,
 * key bindings and best times through the game's own save calls, then throw away every object with
 * Restart while keeping the folder. Each test then builds the level again and checks what is read
 * back. The files sit under data/cache, are named by the binary-digit strings the game uses and
 * end in .bug, and Cache builds that path so tests can read, write or check for them directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The enciphered save files, languages, the run timer and the scoreboard.</summary>
public class SaveTests : Scene
{
    string Cache(string file) => data + "/cache/" + file + ".bug";

    /// <summary>A level's "Saving" object and player (with its key bindings), started.</summary>
    SaveLoad Level(bool loadOnStart = false)
    {
        // The Saving object and the player target must both exist before the single Host.Step that
        // runs their start-up, because that is when LoadOnStart and KeyBinding read the saved
        // files.
        var saving = Saving();
        saving.LoadOnStart = loadOnStart;
        Make("Keybinding", "Untagged", Target().transform).AddComponent<KeyBinding>();
        Host.Step();
        return saving;
    }

    void Restart()
    {
        // Host.Reset empties the scene, but the same data folder is handed back to
        // Application.dataPath, so the next Level() sees the files the previous one wrote, as a
        // fresh launch would.
        Host.Reset();
        Application.dataPath = data;
    }

    /// <summary>
    /// Looks up the Keybinding child under the object tagged Player, which Level() places under
    /// Target().
    /// </summary>
    static KeyBinding Keys() => GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();

    [Fact]
    public void M6_Progress_saved_enciphered_by_one_game_is_loaded_by_the_next()
    {
        var saving = Level();
        Add<GateController>(Make("Gate", "Gate"), g => g.SceneName = "Level2");
        saving.GetComponent<Score>().seconds = 83.6f;
        // 83.6 s is saved and after the reload is expected back rounded to 84.
        saving.Save();
        string[] lines = File.ReadAllLines(Cache("011000100111010101100111"));
        Assert.Equal(2, lines.Length);
        // The first saved line must not contain the word Scene in readable form, which checks that
        // the file is enciphered.
        Assert.DoesNotContain("Scene", lines[0]);
        Restart();
        saving = Level();
        // Level1 is made current so that loading the saved Level2 is an actual scene change.
        SceneManager.LoadScene("Level1");
        saving.Load(false, "player");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(84, saving.GetComponent<Score>().seconds);
        Assert.True(saving.GetComponent<Score>().canCount);
    }

    [Fact]
    public void M6_Only_a_dead_reload_loads_the_saved_scene_when_it_is_current()
    {
        var saving = Level();
        Add<GateController>(Make("Gate", "Gate"), g => g.SceneName = "Level2");
        saving.Save();
        SceneManager.LoadScene("Level2");
        // sceneLoaded is subscribed only after the Level2 load, so only loads made by Load are
        // counted.
        int loads = 0;
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        // The saved scene is already current: a normal load is expected to leave it alone, while a
        // load after death (true) reloads it once.
        saving.Load(false, "player");
        Assert.Equal(0, loads);
        saving.Load(true, "player");
        Assert.Equal(1, loads);
    }

    [Fact]
    public void M7_Saved_key_bindings_are_loaded_by_KeyBinding_at_start()
    {
        var saving = Level();
        Keys().k_Jump = KeyCode.K;
        Keys().k_PickEnergy = KeyCode.Return;
        saving.SaveKeybinding();
        Restart();
        Level();
        Assert.Equal(KeyCode.K, Keys().k_Jump);
        Assert.Equal(KeyCode.Return, Keys().k_PickEnergy);
        // k_Attack was never changed, so the default X is expected; only the two edited keys come
        // from the file.
        Assert.Equal(KeyCode.X, Keys().k_Attack);
    }

    [Fact]
    public void M8_Best_times_and_every_other_saved_file_load_on_start()
    {
        var saving = Level();
        saving.GetComponent<Score>().bestTimes = new[] { 1.5f, 2, 30, 400, 5000 };
        saving.SaveStats();
        Keys().k_Dash = KeyCode.LeftShift;
        saving.SaveKeybinding();
        Add<GateController>(Make("Gate", "Gate"), g => g.SceneName = "Level3");
        saving.Save();
        Restart();
        // With LoadOnStart set, all three saved files (stats, key bindings and progress) are
        // expected to be read back in the single start-up frame.
        saving = Level(loadOnStart: true);
        Assert.Equal(new[] { 1.5f, 2, 30, 400, 5000 }, saving.GetComponent<Score>().bestTimes);
        Assert.Equal(KeyCode.LeftShift, Keys().k_Dash);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void M8_With_no_files_nothing_is_loaded_on_start()
    {
        var saving = Level(loadOnStart: true);
        // A fresh folder has no files, so the defaults stay: five zero best times, Space for jump
        // and a timer that is not counting.
        Assert.Equal(new float[5], saving.GetComponent<Score>().bestTimes);
        Assert.Equal(KeyCode.Space, Keys().k_Jump);
        Assert.False(saving.GetComponent<Score>().canCount);
    }

    [Fact]
    public void M9_Languages_are_listed_by_name_and_d_marks_the_default()
    {
        var saving = Level();
        saving.CheckLanguages();
        Assert.Empty(saving.Languages);
        Assert.Equal(-1, saving.DefaultLanguageID);
        // The language name is the file name without .txt. The (d) suffix marks the default and is
        // dropped from the name. The list is sorted before comparing because the order in which
        // files are found is not fixed.
        File.WriteAllText(data + "/Localisations/Deutsch.txt", "");
        File.WriteAllText(data + "/Localisations/English(d).txt", "");
        saving.CheckLanguages();
        Assert.Equal(new[] { "Deutsch", "English" }, saving.Languages.OrderBy(l => l));
        Assert.Equal("English", saving.DefaultLanguage);
        Assert.Equal("English", saving.Languages[saving.DefaultLanguageID]);
    }

    [Fact]
    public void M10_Timer_counts_only_while_canCount_shows_its_box_and_sorts_best_times()
    {
        var score = Add<Score>(Make("Saving", "Saving"), s => { s.canCount = true; s.showCounter = true; });
        // Thirty frames of 0.05 s add 1.5 s; while showCounter is set, the first entry drawn each
        // frame is the seconds value as text.
        Run(1.5f, 0.05f);
        Assert.Equal(1.5f, score.seconds, 3);
        Assert.Equal(score.seconds.ToString(), Host.Drawn[0]);
        score.canCount = false;
        // With canCount off, the time stays put and nothing is drawn, so the box is only shown
        // while the timer counts.
        Run(1f);
        Assert.Equal(1.5f, score.seconds, 3);
        Assert.Empty(Host.Drawn);
        score.bestTimes = new float[] { 3, 1, 2, 5, 4 };
        score.ArrangeList();
        Assert.Equal(new float[] { 1, 2, 3, 4, 5 }, score.bestTimes);
    }

    [Fact]
    public void M11_Scoreboard_shows_the_run_enters_it_in_the_best_times_and_starts_over()
    {
        var saving = Level();
        var score = saving.GetComponent<Score>();
        score.seconds = 4500;
        score.deaths = 2;
        score.bestTimes = new float[] { 100, 5000, 0, 0, 0 };
        // An empty progress file is planted so that StartANewGame can be seen deleting it.
        File.WriteAllText(Cache("011000100111010101100111"), "");
        var board = Add<ScoreBoard>(Make("Board"), b =>
        {
            b.result = Add<UnityEngine.UI.Text>(Make("Result"));
            b.deathsResult = Add<UnityEngine.UI.Text>(Make("Deaths"));
            b.NewGameSceneName = "Intro";
        });
        Host.Step();
        // 4500 s is shown in minutes with two decimals: 4500 / 60 = 75.00.
        Assert.Equal("75.00 min", board.result.text);
        Assert.Equal("You died 2 times", board.deathsResult.text);
        // The expected array starts with this run's 4500, followed by the other entries in
        // ascending order; the second cache file is expected to hold one line per best time.
        Assert.Equal(new float[] { 4500, 0, 0, 100, 5000 }, score.bestTimes);
        Assert.Equal(5, File.ReadAllLines(Cache("0111001101110100011000010111010001110011")).Length);
        // Starting over is expected to reset the timer, let it count again, delete the progress
        // file and load NewGameSceneName.
        board.StartANewGame();
        Assert.Equal(0, score.seconds);
        Assert.True(score.canCount);
        Assert.False(File.Exists(Cache("011000100111010101100111")));
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        board.GoToMainMenu();
        Assert.Equal("BestMenu", SceneManager.GetActiveScene().name);
    }
}
