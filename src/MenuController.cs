/*
 * Runs the main menu as a per-frame state machine: button callbacks only flip booleans or set
 * strings, and Update turns those flags into panel visibility, key rebinding, resolution changes,
 * best-time display and a delayed scene load. Rebinding takes two phases: a SetBind_ method names
 * the action and raises bind, then Update waits for a key and writes it into the player's
 * KeyBinding and the matching label. The continue button is enabled while the save cache file
 * exists. Starting a new game or choosing a scene through changeScene deletes that file first.
 * OnGUI also draws a grid of direct scene buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;

public class MenuController : MonoBehaviour
{
    SaveLoad saveload;
    public GameObject gameController;

    public GameObject mainPanel;
    public GameObject choosePanel;

    public bool showChoosePanel = false;
    public bool loadChosenScene = false;

    public string sceneNameToLoad;


    public float loadTime;
    public float maxLoadTime = 1;

    public string NewGameSceneName;

    //saving and loading
    public Text ContinueButton;
    public Color ContinueButtonDisactive;
    public Color ContinueButtonActive;
    //settings
    public Text SettingsButton;
    public bool SettingsWindowOpened;
    public Text SettingsTitle;
    public Image SettingsBox;

    public GameObject SaveLoad;

    public List<string> m_DropOptions;
    public Resolution[] resolution;
    public Dropdown m_Dropdown;
    public Text m_Dropdown_Label;

    public GameObject SettingsContent;

    public Button ApplyButton;
    public bool ApplySett;

    public Toggle fullscreenToggle;

    //new game
    public Button NewGameButton;
    public Button DontStartNewGame;
    public Image AreYouSureWindow;

    public bool areYouSureNewGame = false;



    //stats
    public bool StatsWindowOpened;
    public GameObject StatsContent;

    public Text[] playerTimes;

    //keybinding
    public bool bind;

    public string keyToBind;

    public Image bindScreen;
    public KeyCode key = KeyCode.None;

    public string activeButton;
    public KeyBinding keybinding;

    public Text JumpBind;
    public Text DashBind;
    public Text ActionBind;
    public Text ShotBind;
    public Text AttackBind;

    public bool allowMoreFunctionsToOneButton = false;

    public string keyChecker;

    void Start()
    {

        saveload = GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>();
        // Bindings are edited on the live KeyBinding under the Player-tagged object, so changes
        // take effect there at once; nothing in this class saves them.
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();

        JumpBind.text = keybinding.k_Jump.ToString();
        DashBind.text = keybinding.k_Dash.ToString();
        AttackBind.text = keybinding.k_Attack.ToString();
        ActionBind.text = keybinding.k_PickEnergy.ToString();
        ShotBind.text = keybinding.k_DarkBall.ToString();






        // Listeners are attached with fixed arguments: Apply raises ApplySett, the no-new-game
        // button clears the confirmation flag, and New Game opens the scene choice panel.
        ApplyButton.onClick.AddListener(() => { ApplySettings(true); });
        DontStartNewGame.onClick.AddListener(() => { NoNewGame(false); });
        NewGameButton.onClick.AddListener(() => { ChoosePanelVoid(true); });






        m_DropOptions = new List<string>();

        resolution = Screen.resolutions;
        print(resolution.Length);
        // Example: with resolutions 1280x720 and 1920x1080 on a 1920x1080 screen, the options
        // become "1280x720" and "1920x1080", and current is 1. When a size appears more than once,
        // as at several refresh rates, the last match wins.
        int current = 0;
        for (int i = 0; i < resolution.Length; i++)
        {
            string option = resolution[i].width + "x" + resolution[i].height;
            m_DropOptions.Add(option);
            if (resolution[i].width == Screen.width && resolution[i].height == Screen.height)
            {
                current = i;
            }
        }
        m_Dropdown.ClearOptions();
        m_Dropdown.AddOptions(m_DropOptions);
        // The dropdown starts on the current resolution, or on the first one when it is not listed.
        m_Dropdown.value = current;


    }

    void Update()
    {

        if (bind == true)
        {

            // key is cleared on each listening frame and then set to the last held key the scan
            // reaches, so holding several keys binds whichever comes later in KeyCode order.
            key = KeyCode.None;
            bindScreen.gameObject.SetActive(true);
            foreach (KeyCode checkKeyCode in Enum.GetValues(typeof(KeyCode))) //check for all of the keycode available
            {
                if (Input.GetKey(checkKeyCode)) //if you input the keycode
                {
                    if (checkKeyCode != KeyCode.Escape)
                    {
                        key = checkKeyCode; //set variable to that key

                    }
                    else
                    {
                        // Escape cancels the bind, but a later-scanned key held at the same time
                        // still sets key and is bound. The same Escape press also closes the open
                        // windows further down.
                        bind = false;
                    }


                }
            }
            if (key != KeyCode.None) ////close binds when key is inputed
            {
                bind = false;
            }


        }
        else
        {

            bindScreen.gameObject.SetActive(false);
            // The bind is applied on the frame after listening ends, and then key is reset. On a
            // later frame key is None, so the else branch clears keyToBind, which lets the next
            // SetBind_ call choose a new action.
            if (key != KeyCode.None)
            {

                // keyToBind must be one of these five lowercase names; any other value drops the
                // key without binding it.
                if (keyToBind == "jump")
                {
                    JumpBind.text = key.ToString();
                    keybinding.k_Jump = key;
                }
                if (keyToBind == "dash")
                {
                    DashBind.text = key.ToString();
                    keybinding.k_Dash =  key;
                }
                if (keyToBind == "attack")
                {
                    AttackBind.text = key.ToString();
                    keybinding.k_Attack = key;
                }
                if (keyToBind == "shot")
                {
                    ShotBind.text = key.ToString();
                    keybinding.k_DarkBall = key;
                }
                if (keyToBind == "action")
                {
                    ActionBind.text = key.ToString();
                    keybinding.k_PickEnergy = key;
                }

                key = KeyCode.None;
            }
            else if (keyToBind != string.Empty)
            {
                keyToBind = string.Empty;
            }
        }

        //play new game or not
        if (areYouSureNewGame == true)
        {
            AreYouSureWindow.gameObject.SetActive(true);
        }
        else
        {
            AreYouSureWindow.gameObject.SetActive(false);
        }

        //apply settings

        if (ApplySett == true)
        {
            // The dropdown index maps back through m_DropOptions, so "1920x1080" splits into 1920
            // and 1080, while the fullscreen setting comes from the toggle. Clearing the flag
            // applies the change once per Apply click.
            var chosenResolution = m_DropOptions[m_Dropdown.value];
            var splittedresolution = chosenResolution.Split('x');



            Screen.SetResolution(Int32.Parse(splittedresolution[0]), Int32.Parse(splittedresolution[1]), fullscreenToggle.isOn);


            ApplySett = false;

        }

        //activate and default state of settings panel
        if (SettingsWindowOpened == false)
        {
            // The settings Button is reached through the parent of its label, so the Text must sit
            // directly under that Button.
            SettingsButton.gameObject.transform.parent.GetComponent<Button>().interactable = true;

            SettingsContent.SetActive(false);
            mainPanel.SetActive(true);
        }
        else
        {
            SettingsButton.gameObject.transform.parent.GetComponent<Button>().interactable = false;

            SettingsContent.SetActive(true);
            mainPanel.SetActive(false);
        }

        //active and default state of stats panel
        if (StatsWindowOpened == false)
        {
            StatsContent.SetActive(false);
        }
        else
        {
            StatsContent.SetActive(true);

            // Exactly five labels are filled from the first five sorted entries, so both
            // playerTimes and bestTimes need at least five elements. Array.Sort is ascending, so
            // the shortest times come first.
            for (int i = 0; i < 5; i++)
            {
                Array.Sort(saveload.GetComponent<Score>().bestTimes);
                // Seconds divided by 60 gives minutes, so 3690 seconds shows "61.50 minutes".
                playerTimes[i].text = ((saveload.GetComponent<Score>().bestTimes[i] / 60).ToString("F2")) + " minutes";
            }
        }

        if (showChoosePanel == true)
        {
            mainPanel.SetActive(false);
            choosePanel.SetActive(true);
        }
        else
        {
            // The main panel is shown again only while settings is closed, so closing the choose
            // panel does not cover an open settings window.
            if (SettingsWindowOpened == false)
            {
                mainPanel.SetActive(true);
            }
            choosePanel.SetActive(false);
        }

        // After changeScene, the panels are hidden every frame and the scene loads once loadTime
        // reaches maxLoadTime, one second by default, which leaves time for the camera fade.
        if (loadChosenScene == true)
        {
            mainPanel.SetActive(false);
            choosePanel.SetActive(false);

            SettingsContent.SetActive(false);

            loadTime += 1f * Time.deltaTime;

            if (loadTime >= maxLoadTime)
            {
                SceneManager.LoadScene(sceneNameToLoad.Trim());
            }
        }

        // Escape closes every open layer in one press rather than one at a time.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (areYouSureNewGame == true)
            {
                areYouSureNewGame = false;
            }
            if (SettingsWindowOpened == true)
            {
                SettingsWindowOpened = false;
            }

            if (StatsWindowOpened == true)
            {
                StatsWindowOpened = false;
            }

            if(showChoosePanel == true)
            {
                showChoosePanel = false;
            }
        }

        // Checked every frame, so the continue button follows the cache file as soon as any method
        // here deletes it.
        if (System.IO.File.Exists(Application.dataPath + @"/cache/011000100111010101100111.bug"))
        {
            ContinueButton.gameObject.transform.parent.GetComponent<Button>().interactable = true;
        }
        else
        {
            ContinueButton.gameObject.transform.parent.GetComponent<Button>().interactable = false;
        }
    }

    public string[] sceneNames;

    public GUISkin guiSkin;
    void OnGUI()
    {
        GUI.skin = guiSkin;
        float x = 0;
        float y = 0;
        for (int i = 0; i < sceneNames.Length; i++)
        {

            // Buttons sit in rows of six starting at mid-height, each about 14.6% of the screen
            // wide and spaced 15.1% apart. Example: the eighth scene (i 7) lands in column 1 of
            // row 1, at x = width × (0.0463 + 0.1512) and y = height/2 + height × 0.087.
            if (GUI.Button(new Rect(Screen.width * 0.0463f + Screen.width * 0.1512f * x, Screen.height / 2 + Screen.height * 0.087f * y, Screen.width * 0.1458f, Screen.height * 0.0824f), "Scene " + (i + 1)))
            {
                // These buttons turn on Score time counting before loading and leave the save
                // cache file in place.
                saveload.GetComponent<Score>().canCount = true;
                SceneManager.LoadScene(sceneNames[i].Trim());
            }


            x++;
            if (x == 6)
            {

                y++;
                x = 0;

            }
        }

    }


    /// <summary>
    /// Deletes the save cache file if present and loads the new-game scene at once, without
    /// changing Score.canCount.
    /// </summary>
    public void PlayNewGame(bool val)
    {
        if (System.IO.File.Exists(Application.dataPath + @"/cache/011000100111010101100111.bug"))
        {
            System.IO.File.Delete(Application.dataPath + @"/cache/011000100111010101100111.bug");
        }
        loadScene(NewGameSceneName.Trim());
    }

    /// <summary>
    /// canCount is set only when no save existed; when one did, the file is deleted and the scene
    /// loads without setting it.
    /// </summary>
    public void StartNewGame()
    {
        if (!System.IO.File.Exists(Application.dataPath + @"/cache/011000100111010101100111.bug"))
        {
            saveload.GetComponent<Score>().canCount = true;
            loadScene(NewGameSceneName.Trim());
        }
        else
        {
            System.IO.File.Delete(Application.dataPath + @"/cache/011000100111010101100111.bug");
            loadScene(NewGameSceneName.Trim());
        }

    }

    /// <summary>
    /// Continue hands off to SaveLoad.Load with the player category.
    /// </summary>
    public void ContinueGame()
    {
        saveload.Load(false, "player");
    }

    public void Settings()
    {
        if (SettingsWindowOpened == false)
        {
            SettingsWindowOpened = true;
        }
    }

    public void ApplySettings(bool val)
    {
        ApplySett = val;

    }

    public void ExitGame()
    {
        Application.Quit();
    }

    void loadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    //stats

    public void CloseSettings()
    {
        if (SettingsWindowOpened == true)
        {
            SettingsWindowOpened = false;
        }
        if (StatsWindowOpened == true)
        {
            StatsWindowOpened = false;
        }
    }

    public void NoNewGame(bool val)
    {
        areYouSureNewGame = val;
    }

    public void Stats()
    {
        if (StatsWindowOpened == false)
        {
            StatsWindowOpened = true;
        }
    }

    /// <summary>
    /// Each SetBind_ method keeps an action already waiting in keyToBind, so if a second bind
    /// button is pressed before the first key arrives, the first action is still the one bound.
    /// </summary>
    public void SetBind_Jump()
    {
        if (keyToBind == string.Empty)
        {
            keyToBind = "jump";
        }
        if (bind == false)
        {
            bind = true;
        }
    }

    public void SetBind_Dash()
    {
        if (keyToBind == string.Empty)
        {
            keyToBind = "dash";
        }

        if (bind == false)
        {
            bind = true;
        }
    }

    public void SetBind_Attack()
    {
        if (keyToBind == string.Empty)
        {
            keyToBind = "attack";
        }

        if (bind == false)
        {
            bind = true;
        }
    }

    public void SetBind_Shot()
    {
        if (keyToBind == string.Empty)
        {
            keyToBind = "shot";
        }

        if (bind == false)
        {
            bind = true;
        }
    }

    public void SetBind_Action()
    {
        if (keyToBind == string.Empty)
        {
            keyToBind = "action";
        }

        if (bind == false)
        {
            bind = true;
        }
    }

    public void ChoosePanelVoid(bool val)
    {
        showChoosePanel = val;
    }

    bool sceneChange = false;
    public float sceneChangeTimer = 0f;

    /// <summary>
    /// Starts the delayed load that Update finishes. It removes the save file, stores the target,
    /// hides the choose panel and sets the main camera's FadeOut to fade out. The main camera must
    /// carry a FadeOut component.
    /// </summary>
    public void changeScene(string sceneName)
    {
        if (System.IO.File.Exists(Application.dataPath + @"/cache/011000100111010101100111.bug"))
        {
            System.IO.File.Delete(Application.dataPath + @"/cache/011000100111010101100111.bug");
        }


        sceneChange = true;
        loadChosenScene = true;
        sceneNameToLoad = sceneName;
            showChoosePanel = false;
            Camera.main.GetComponent<FadeOut>().FadeScreen = true;
            Camera.main.GetComponent<FadeOut>().fade = FadeOut.Fade.FadeOut;

        

    }
}
