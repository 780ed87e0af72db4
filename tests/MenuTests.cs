/*
 * Covers the main menu's panels, resolution and fullscreen settings, key rebinding, best-time list
 * and scene loading. Build must run first in each test: it creates the SaveLoad object, a
 * KeyBinding under the player target and the main camera, then a MenuController wired to every
 * panel, button and label it uses, and takes one step so the menu sets itself up. Several tests
 * create or check for the progress file, whose presence makes Continue interactable and which
 * starting a new game deletes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's panels, settings, rebinding, best times and scene loading.</summary>
public class MenuTests : Scene
{
    MenuController menu;
    SaveLoad saveload;
    KeyBinding keys;
    /// <summary>
    /// Path of the saved-progress file; tests write it empty to stand for an existing save and
    /// later check that it has been deleted.
    /// </summary>
    string progress => data + "/cache/011000100111010101100111.bug";

    /// <summary>
    /// Makes a named parent, with a Button if asked, and returns a Text on a child; Interactable
    /// reads the parent's Button through this layout.
    /// </summary>
    static Text Label(string name, bool button = false)
    {
        var parent = Make(name);
        if (button) Add<Button>(parent);
        return Add<Text>(Make(name + " Text", "Untagged", parent.transform));
    }

    void Build()
    {
        saveload = Saving();
        keys = Make("Keybinding", "Untagged", Target().transform).AddComponent<KeyBinding>();
        MainCamera();
        menu = Add<MenuController>(Make("Menu"), m =>
        {
            m.mainPanel = Make("Main"); m.choosePanel = Make("Choose"); m.SettingsContent = Make("Settings"); m.StatsContent = Make("Stats");
            m.ContinueButton = Label("Continue", true); m.SettingsButton = Label("SettingsButton", true);
            m.m_Dropdown = Add<Dropdown>(Make("Resolution")); m.fullscreenToggle = Add<Toggle>(Make("Fullscreen"));
            m.ApplyButton = Add<Button>(Make("Apply")); m.DontStartNewGame = Add<Button>(Make("No")); m.NewGameButton = Add<Button>(Make("New"));
            m.AreYouSureWindow = Add<Image>(Make("Sure")); m.bindScreen = Add<Image>(Make("BindScreen"));
            m.JumpBind = Label("Jump"); m.DashBind = Label("Dash"); m.AttackBind = Label("Attack"); m.ActionBind = Label("Action"); m.ShotBind = Label("Shot");
            m.playerTimes = Enumerable.Range(0, 5).Select(i => Label("Time" + i)).ToArray();
            // The names carry trailing spaces, yet M5 expects the scenes Level2 and Intro to load
            // from them.
            m.sceneNames = new[] { "Level1", "Level2 " };
            m.NewGameSceneName = "Intro ";
            // An empty keyToBind means no rebinding is waiting; M3 checks that Escape leaves it
            // empty.
            m.keyToBind = "";
        });
        Host.Step();
    }

    bool Interactable(Text label) => label.transform.parent.GetComponent<Button>().interactable;

    [Fact]
    public void M1_Panels_follow_the_flags_buttons_and_Escape()
    {
        Build();
        Assert.True(menu.mainPanel.activeSelf && !menu.SettingsContent.activeSelf && !menu.choosePanel.activeSelf);
        // No progress file exists yet, so Continue starts out disabled.
        Assert.False(Interactable(menu.ContinueButton));
        menu.Settings();
        Host.Step();
        Assert.True(menu.SettingsContent.activeSelf && !menu.mainPanel.activeSelf);
        // The settings panel disables its own button while it is open.
        Assert.False(Interactable(menu.SettingsButton));
        Press(KeyCode.Escape);
        Host.Step();
        Assert.False(menu.SettingsContent.activeSelf);
        menu.NewGameButton.onClick.Invoke();
        Host.Step();
        Assert.True(menu.choosePanel.activeSelf && !menu.mainPanel.activeSelf);
        menu.areYouSureNewGame = true;
        Host.Step();
        Assert.True(menu.AreYouSureWindow.gameObject.activeSelf);
        menu.DontStartNewGame.onClick.Invoke();
        // The progress file is written before the next step, which is what turns Continue on.
        File.WriteAllText(progress, "");
        Host.Step();
        Assert.False(menu.AreYouSureWindow.gameObject.activeSelf);
        Assert.True(Interactable(menu.ContinueButton));
    }

    [Fact]
    public void M2_Resolutions_are_listed_and_Apply_sets_the_chosen_one()
    {
        Build();
        // Two resolutions are listed, and index 1 (1920x1080) is preselected.
        Assert.Equal(new[] { "1280x720", "1920x1080" }, menu.m_Dropdown.options.Select(o => o.text));
        Assert.Equal(1, menu.m_Dropdown.value);
        menu.m_Dropdown.value = 0;
        menu.fullscreenToggle.isOn = false;
        // Apply uses the chosen index 0 and the unchecked toggle, giving 1280x720 windowed.
        menu.ApplyButton.onClick.Invoke();
        Host.Step();
        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void M3_The_next_key_held_becomes_the_binding_and_Escape_cancels()
    {
        Build();
        Assert.Equal("Space", menu.JumpBind.text);
        menu.SetBind_Jump();
        Host.Step();
        Assert.True(menu.bindScreen.gameObject.activeSelf);
        // The next key held while the bind screen is open becomes the Jump binding and its label.
        Press(KeyCode.K);
        Host.Step();
        Assert.Equal(KeyCode.K, keys.k_Jump);
        Assert.Equal("K", menu.JumpBind.text);
        menu.SetBind_Dash();
        // Escape cancels the pending Dash binding, which keeps its default Q.
        Press(KeyCode.Escape);
        Host.Step();
        Assert.Equal(KeyCode.Q, keys.k_Dash);
        Assert.Equal("", menu.keyToBind);
    }

    [Fact]
    public void M4_Stats_panel_shows_the_five_best_times_sorted_as_minutes()
    {
        Build();
        // Best times are stored in seconds and shown sorted ascending as minutes with two
        // decimals, for example 3690 / 60 = 61.50.
        saveload.GetComponent<Score>().bestTimes = new float[] { 300, 60, 3690, 120, 240 };
        menu.Stats();
        Host.Step();
        Assert.True(menu.StatsContent.activeSelf);
        Assert.Equal(new[] { "1.00 minutes", "2.00 minutes", "4.00 minutes", "5.00 minutes", "61.50 minutes" }, menu.playerTimes.Select(t => t.text));
    }

    [Fact]
    public void M5_Scene_buttons_new_game_and_exit()
    {
        Build();
        var score = saveload.GetComponent<Score>();
        // Clicking Scene 2 loads the second listed name, "Level2 ", and turns on the score timer.
        Host.Clicks.Add("Scene 2");
        Host.Step();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.True(score.canCount);
        score.canCount = false;
        File.WriteAllText(progress, "");
        // With a save present, StartNewGame deletes the file, stops counting and loads Intro; the
        // second call, with no file, turns counting on.
        menu.StartNewGame();
        Assert.False(File.Exists(progress) || score.canCount);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        menu.StartNewGame();
        Assert.True(score.canCount);
        File.WriteAllText(progress, "");
        SceneManager.LoadScene("Menu");
        // PlayNewGame(true) also deletes the save and loads Intro.
        menu.PlayNewGame(true);
        Assert.False(File.Exists(progress));
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        menu.ExitGame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void M5_Continue_loads_the_save_and_changeScene_fades_then_loads()
    {
        Build();
        Add<GateController>(Make("Gate", "Gate"), g => g.SceneName = "Level3");
        // The save records the gate's scene, Level3, which ContinueGame then loads.
        saveload.Save();
        menu.ContinueGame();
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        // changeScene deletes the save and starts the camera's fade; the scene switches only about
        // a second later, between 0.9 and 1.1 s.
        menu.changeScene("Level4");
        Assert.False(File.Exists(progress));
        Assert.True(Camera.main.GetComponent<FadeOut>().FadeScreen);
        Run(0.9f);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        Run(0.2f);
        Assert.Equal("Level4", SceneManager.GetActiveScene().name);
    }
}
