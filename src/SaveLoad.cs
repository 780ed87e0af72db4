/*
 * Saves and loads three kinds of data as text files in a cache folder under the game's data path:
 * player progress (a scene name and elapsed seconds), five best times, and five key bindings.
 * Save, SaveStats and SaveKeybinding first call Cipher with a matching index and then write the
 * fields it filled, one per line. Load reads a file into FileLines and calls Decipher with the
 * same index, which rewrites those lines in place, before applying the values. Update watches
 * playerKilled and, after playerDeathDuration seconds, reloads the saved progress or restarts the
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class SaveLoad : MonoBehaviour {

    private float PlayerLifespan_toSave;
    private float PlayerSouls_toSave;
    /// <summary>
    /// Set by Cipher("player") from GateController.SceneName on the object tagged Gate, just before
    /// it is enciphered.
    /// </summary>
    private string PlayerScene_toSave;
    /// <summary>
    /// Score.seconds rounded to a whole number by Cipher("player"); for example 83.6 is stored as
    /// 84.
    /// </summary>
    private float PlayerSecondsAfterStart_toSave;
    private Health PlayerHealth;
    private Score PlayerScore;

    /// <summary>
    /// When true, Start loads each of the three save files that exists, skipping any that are
    /// absent.
    /// </summary>
    public bool LoadOnStart;
    StreamWriter Writer;
    StreamReader Reader;
    /// <summary>
    /// Raw file text and its lines split on '\n'. They are shared between Load and Decipher, which
    /// overwrites entries in place, and both are set to null after each load.
    /// </summary>
    string FileData;
    public string[] FileLines;

    /// <summary>
    /// Filled by CheckLanguages with the file names from the Localisations folder, with the folder,
    /// ".txt" and "(d)" removed.
    /// </summary>
    public List<string> Languages = new List<string>();
    public List<string> LanguagesFiles = new List<string>();
    public string DefaultLanguage;
    /// <summary>
    /// Stays -1 when no localisation file name contains "(d)"; otherwise it is the index of that
    /// file in Languages and LanguagePaths.
    /// </summary>
    public int DefaultLanguageID;
    public string GameLanguage;
    public int GameLanguageID;

    public string[] LanguagePaths;
    public string[] LanguagePathsC;

    /// <summary>
    /// The enciphered "SavedScene=..." and "SecondsAtTheStartOfLevel=..." lines that Save writes,
    /// in that order; both are set by Cipher("player").
    /// </summary>
    public string sceneCiphered;
    public string secondsCiphered;

    public string sceneDeciphered;
    public string secondsDeciphered;

    /// <summary>
    /// Five enciphered best times written by SaveStats; each index matches the same index in
    /// Score.bestTimes.
    /// </summary>
    public string[] scoreListCiphered;
    public string[] scoreListDeciphered;
    public string scoreToSave;

    public Score score;

    /// <summary>
    /// Set to true from outside when the player dies. Update then counts playerDeadFor up, and once
    /// it reaches playerDeathDuration seconds it sets reload for that same frame.
    /// </summary>
    public bool playerKilled;
    public float playerDeadFor;
    public float playerDeathDuration = 3f;
    public bool reload;

    /// <summary>
    /// Parallel substitution tables. Cipher replaces a character equal to decipherTable[j] with
    /// PasswordList[j], and Decipher maps it back. Matching compares trimmed strings, and when
    /// several entries match, the last one wins. A character with no match leaves a null slot,
    /// which adds nothing when the slots are joined.
    /// </summary>
    public string[] PasswordList;
    public string[] decipherTable;

    public bool noHealth;

    public KeyBinding keybinding;
    /// <summary>
    /// Five enciphered key names in the order jump, dash, attack, dark ball, pick energy, filled by
    /// Cipher("keybinding").
    /// </summary>
    public string[] keybinds;

    /// <summary>
    /// Scratch buffers reused by every branch of Cipher and Decipher: cipher holds the input
    /// string, charsToEncrypt its single characters, charsEncrypted the mapped characters, and
    /// crypted their joined result.
    /// </summary>
    public string[] charsToEncrypt;
    public string[] charsEncrypted;
    private string cipher;
    private string crypted;

    // Use this for initialization
    void Start () {
        // Forces 1920x1080 fullscreen, then makes sure the cache and Localisations folders exist,
        // so later file writes and the GetFiles call in CheckLanguages have a folder to use.
        Screen.SetResolution(1920, 1080, true);
        if (!Directory.Exists(Application.dataPath + "/cache")) {
            Directory.CreateDirectory(Application.dataPath + "/cache");
        }
        if (!Directory.Exists(Application.dataPath + "/Localisations"))
        {
            Directory.CreateDirectory(Application.dataPath + "/Localisations");
        }
        score = this.gameObject.GetComponent<Score>();
        // Both score arrays and keybinds hold exactly five entries, the count that every save loop
        // assumes.
        scoreListCiphered = new string[5];
        scoreListDeciphered = new string[5];
        keybinds = new string[5];

        // Keeps this object across scene loads. If another SaveLoad already exists, this new copy
        // destroys itself, so only one survives. Destroy is deferred to the end of the frame, so
        // the rest of Start still runs on the copy.
        DontDestroyOnLoad(this.gameObject);
        if (FindObjectsOfType(this.GetType()).Length > 1) {
            Destroy(this.gameObject);
        }

        PlayerScore = this.gameObject.GetComponent<Score>();
        // Start requires an object tagged Player that has a child named Keybinding holding a
        // KeyBinding component.
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();

        // dead is false here, so the progress load changes the scene only when the saved scene
        // differs from the active one.
        if (LoadOnStart) {
            if (File.Exists(Application.dataPath + "/cache/011000100111010101100111.bug")) {
                Load(false, "player");
            }
            if (File.Exists(Application.dataPath + "/cache/011010110110010101111001.bug")) {
                Load(false, "keybinding");
            }
            if (File.Exists(Application.dataPath + "/cache/0111001101110100011000010111010001110011.bug")) {
                Load(false, "stats");
            }
        }
    }

    void Update() {
        if (playerKilled) {
            // Counts seconds since death; with the default 3 seconds at 60 frames per second,
            // about 180 frames pass before reload.
            playerDeadFor += 1f * Time.deltaTime;
            if (playerDeadFor >= playerDeathDuration) {
                reload = true;
            }
            if (reload) {
                // Each reload counts one death on this object's Score component.
                score.deaths++;
                // With a progress file, Load(true) always reloads the saved scene and restores its
                // seconds. Without one, the timer restarts at zero and the current scene reloads.
                if (File.Exists(Application.dataPath + "/cache/011000100111010101100111.bug")) {
                    Load(true, "player");
                } else {
                    score.seconds = 0f;
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
                // Clearing both flags stops the reload from repeating; the else branch then resets
                // playerDeadFor on the next frame.
                reload = false;
                playerKilled = false;
            }
        }
        else {
            if (playerDeadFor != 0)
                playerDeadFor = 0f;
        }
    }

    public void Save() {      //Save progress
        if (File.Exists(Application.dataPath + "/cache/011000100111010101100111.bug")) {        //Delete file if previously existed
            File.Delete(Application.dataPath + "/cache/011000100111010101100111.bug");
        }
        // Needs an object tagged Gate with a GateController, because the scene name is read from
        // it.
        Cipher("player");

        // The writer opens in append mode, so the delete above is what keeps the file at exactly
        // two lines: the scene line, then the seconds line.
        Writer = new StreamWriter(Application.dataPath + "/cache/011000100111010101100111.bug", true);     //Create a new file
        Writer.WriteLine(sceneCiphered);   //Save current scene
        Writer.WriteLine(secondsCiphered);
        Writer.Close();
    }

    public void SaveStats()
    {
        if (File.Exists(Application.dataPath + "/cache/0111001101110100011000010111010001110011.bug"))
        {        //Delete file if previously existed
            File.Delete(Application.dataPath + "/cache/0111001101110100011000010111010001110011.bug");
        }

        // Fills scoreListCiphered from score.bestTimes, which must hold at least five entries.
        Cipher("stats");

        Writer = new StreamWriter(Application.dataPath + "/cache/0111001101110100011000010111010001110011.bug", true);     //Create a new file
        for (int i = 0; i < 5; i++)
        {
            Writer.WriteLine(scoreListCiphered[i]);
        }
        Writer.Close();
    }

    public void SaveKeybinding()
    {
        if (File.Exists(Application.dataPath + "/cache/011010110110010101111001.bug"))
        {        //Delete file if previously existed
            File.Delete(Application.dataPath + "/cache/011010110110010101111001.bug");
        }
        // Fetches KeyBinding again from the current Player object instead of relying on the
        // reference found in Start.
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();
        Cipher("keybinding");

        Writer = new StreamWriter(Application.dataPath + "/cache/011010110110010101111001.bug", true);     //Create a new file
        for (int i = 0; i < 5; i++)
        {
            Writer.WriteLine(keybinds[i]);
        }
        Writer.Close();
    }

    /// <summary>
    /// index chooses which file to read. dead matters only for "player", where true reloads the
    /// saved scene even if it is already active.
    /// </summary>
    public void Load(bool dead, string index) {       //Load a saved progress
        if (index == "player") {
            // The true argument lets the reader detect the text encoding from a byte order mark.
            Reader = new StreamReader(Application.dataPath + "/cache/011000100111010101100111.bug", true);
            FileData = Reader.ReadToEnd();
            Reader.Close();

            // Splitting on '\n' alone keeps any '\r' at line ends, which the Trim calls later
            // remove. The final WriteLine also leaves an empty last entry.
            FileLines = FileData.Split("\n"[0]);
            // Turns FileLines[0] and FileLines[1] back into the plain "SavedScene=..." and
            // "SecondsAtTheStartOfLevel=..." lines.
            Decipher("player");
            for (int i = 0; i < FileLines.Length; i++) {
                if (FileLines[i].Contains("SavedScene=")) {     //Daca in una dintre linii gaseste tagul "SavedScene=", o sa ii aplice efectul in felul urmator
                    FileLines[i] = FileLines[i].Replace("SavedScene=", string.Empty);      //Inlocuieste tagul "SavedScene=" cu nimic, adica il face nul si nonexistent
                    Scene CurrentScene = SceneManager.GetActiveScene();     //Ia scena pe care te afli in timp real
                    string sceneName = CurrentScene.name;

                    // When loading at start, the scene is loaded only if its trimmed name differs
                    // from the active one, so a game already in the saved scene is not reloaded;
                    // after a death it always reloads.
                    if (!dead) {
                        if (sceneName.Trim() != FileLines[i].Trim()) {
                            SceneManager.LoadScene(FileLines[i].Trim());         //Incarca scena de Single Player si setul de variabile predefinit
                        }
                    }
                    else {
                        SceneManager.LoadScene(FileLines[i].Trim());
                    }
                }
                if (FileLines[i].Contains("SecondsAtTheStartOfLevel=")) {
                    FileLines[i] = FileLines[i].Replace("SecondsAtTheStartOfLevel=", string.Empty);
                    // The saved value is a whole number such as "84", so parsing it involves no
                    // decimal separator.
                    this.gameObject.GetComponent<Score>().seconds = float.Parse(FileLines[i]);
                }
            }
            FileData = null;
            FileLines = null;
            // Lets Score.Update resume counting seconds from the restored value.
            PlayerScore.canCount = true;
        }

        if (index == "stats")
        {
            Reader = new StreamReader(Application.dataPath + "/cache/0111001101110100011000010111010001110011.bug", true);
            FileData = Reader.ReadToEnd();
            Reader.Close();

            FileLines = FileData.Split("\n"[0]);
            Decipher("stats");
            // Stops at whichever is shorter, the file's lines or bestTimes, and skips empty lines
            // such as the one after the last newline. A shorter file leaves the later best times
            // unchanged.
            for (int i = 0; i < FileLines.Length && i < score.bestTimes.Length; i++)
            {
                if (string.IsNullOrEmpty(FileLines[i]))
                    continue;
                float stats = float.Parse(FileLines[i]);
                score.bestTimes[i] = stats;
            }

            FileData = null;
            FileLines = null;
        }

        if (index == "keybinding")
        {
            keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();
            Reader = new StreamReader(Application.dataPath + "/cache/011010110110010101111001.bug", true);
            FileData = Reader.ReadToEnd();
            Reader.Close();

            FileLines = FileData.Split("\n"[0]);
            Decipher("keybinding");
            // The lines must follow SaveKeybinding's order. Each trimmed name is parsed into a
            // KeyCode, and Enum.Parse throws on a name that KeyCode does not define.
            keybinding.k_Jump = (KeyCode)System.Enum.Parse(typeof(KeyCode), FileLines[0].Trim());
            keybinding.k_Dash = (KeyCode)System.Enum.Parse(typeof(KeyCode), FileLines[1].Trim());
            keybinding.k_Attack = (KeyCode)System.Enum.Parse(typeof(KeyCode), FileLines[2].Trim());
            keybinding.k_DarkBall = (KeyCode)System.Enum.Parse(typeof(KeyCode), FileLines[3].Trim());
            keybinding.k_PickEnergy = (KeyCode)System.Enum.Parse(typeof(KeyCode), FileLines[4].Trim());
        
            FileData = null;
            FileLines = null;
        }
    }

    /// <summary>
    /// Enciphers plain strings character by character through decipherTable and PasswordList. index
    /// selects which values are read and which field receives the result.
    /// </summary>
    public void Cipher(string index)
    {
        if (index == "player")
        {
            cipher = string.Empty;
            crypted = string.Empty;
            // The scene saved is GateController.SceneName from the object tagged Gate, not the
            // active scene's name.
            PlayerScene_toSave = GameObject.FindGameObjectWithTag("Gate").GetComponent<GateController>().SceneName;
            cipher = "SavedScene=" + PlayerScene_toSave;

            charsToEncrypt = new string[cipher.Length];
            charsEncrypted = new string[cipher.Length];
            // Example: if decipherTable holds "S" at index 3, each "S" becomes PasswordList[3]. A
            // character missing from decipherTable leaves a null slot that adds nothing when the
            // slots are joined below.
            for (int i = 0; i < cipher.Length; i++)
            {
                charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                for (int j = 0; j < decipherTable.Length; j++)
                {
                    if (decipherTable[j].Trim() == charsToEncrypt[i].Trim())
                    {
                        charsEncrypted[i] = PasswordList[j];
                    }
                }
            }

            for (int i = 0; i < charsEncrypted.Length; i++)
            {
                crypted += charsEncrypted[i];
            }

            sceneCiphered = crypted;

            cipher = string.Empty;
            crypted = string.Empty;

            // Only whole seconds are kept: 83.6 becomes "SecondsAtTheStartOfLevel=84".
            PlayerSecondsAfterStart_toSave = Mathf.RoundToInt(PlayerScore.seconds);
            cipher = "SecondsAtTheStartOfLevel=" + PlayerSecondsAfterStart_toSave;

            charsToEncrypt = new string[cipher.Length];
            charsEncrypted = new string[cipher.Length];
            for (int i = 0; i < cipher.Length; i++)
            {
                charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                for (int j = 0; j < decipherTable.Length; j++)
                {
                    if (decipherTable[j].Trim() == charsToEncrypt[i].Trim())
                    {
                        charsEncrypted[i] = PasswordList[j];
                    }
                }
            }

            for (int i = 0; i < charsEncrypted.Length; i++)
            {
                crypted += charsEncrypted[i];
            }

            secondsCiphered = crypted;
        }

        if (index == "stats")
        {
            for (int j = 0; j < 5; j++)
            {
                cipher = string.Empty;
                crypted = string.Empty;

            // The text being enciphered is the float's default ToString, so 125.5 becomes "125.5";
            // '.' and '-' need entries in decipherTable to come through.
            cipher = score.bestTimes[j].ToString();
            

            charsToEncrypt = new string[cipher.Length];
            charsEncrypted = new string[cipher.Length];
            for (int i = 0; i < cipher.Length; i++)
            {
                charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                for (int j2 = 0; j2 < decipherTable.Length; j2++)
                {
                    if (decipherTable[j2].Trim() == charsToEncrypt[i].Trim())
                    {
                        charsEncrypted[i] = PasswordList[j2];
                    }
                }
            }

            for (int i = 0; i < charsEncrypted.Length; i++)
            {
                crypted += charsEncrypted[i];
            }

            scoreListCiphered[j] = crypted;
            }
        }

        if (index == "keybinding")
        {
            for (int i2 = 0; i2 < 5; i2++)
            {
                cipher = string.Empty;
                crypted = string.Empty;

                // The five bindings are read by position, the same order Load("keybinding")
                // expects.
                if (i2 == 0)
                    cipher = keybinding.k_Jump.ToString();
                if (i2 == 1)
                    cipher = keybinding.k_Dash.ToString();
                if (i2 == 2)
                    cipher = keybinding.k_Attack.ToString();
                if (i2 == 3)
                    cipher = keybinding.k_DarkBall.ToString();
                if (i2 == 4)
                    cipher = keybinding.k_PickEnergy.ToString();


                charsToEncrypt = new string[cipher.Length];
                charsEncrypted = new string[cipher.Length];
                for (int i = 0; i < cipher.Length; i++)
                {
                    charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                    for (int j2 = 0; j2 < decipherTable.Length; j2++)
                    {
                        if (decipherTable[j2].Trim() == charsToEncrypt[i].Trim())
                        {
                            charsEncrypted[i] = PasswordList[j2];
                        }
                    }
                }

                for (int i = 0; i < charsEncrypted.Length; i++)
                {
                    crypted += charsEncrypted[i];
                }

                keybinds[i2] = crypted;
            }
        }
    }

    /// <summary>
    /// Reverses Cipher: each character found in PasswordList maps back to decipherTable at the same
    /// index, and the result overwrites FileLines. Because the input is compared one character at a
    /// time, only single-character PasswordList entries can ever match.
    /// </summary>
    public void Decipher(string index)
    {
        if (index == "player")
        {
            cipher = string.Empty;
            crypted = string.Empty;
            // Only the first two lines are deciphered, in the order Save wrote them, so the file
            // must have at least two lines.
            cipher = FileLines[0];

            charsToEncrypt = new string[cipher.Length];
            charsEncrypted = new string[cipher.Length];
            for (int i = 0; i < cipher.Length; i++)
            {
                charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                for (int j = 0; j < PasswordList.Length; j++)
                {
                    if (PasswordList[j].Trim() == charsToEncrypt[i].Trim())
                    {
                        charsEncrypted[i] = decipherTable[j];
                    }
                }
            }

            for (int i = 0; i < charsEncrypted.Length; i++)
            {
                crypted += charsEncrypted[i];
            }

            FileLines[0] = crypted;
            cipher = string.Empty;
            crypted = string.Empty;
            cipher = FileLines[1];
            

            charsToEncrypt = new string[cipher.Length];
            charsEncrypted = new string[cipher.Length];
            for (int i = 0; i < cipher.Length; i++)
            {
                charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                for (int j = 0; j < PasswordList.Length; j++)
                {
                    if (PasswordList[j].Trim() == charsToEncrypt[i].Trim())
                    {
                        charsEncrypted[i] = decipherTable[j];
                    }
                }
            }

            for (int i = 0; i < charsEncrypted.Length; i++)
            {
                crypted += charsEncrypted[i];
            }

            FileLines[1] = crypted;
        }

        if (index == "stats")
        {
            for (int i2 = 0; i2 < FileLines.Length; i2++)
            {
                cipher = string.Empty;
                crypted = string.Empty;
                // Lines are trimmed before mapping, which drops a trailing '\r'; an empty line
                // stays empty.
                cipher = FileLines[i2].Trim();


                charsToEncrypt = new string[cipher.Length];
                charsEncrypted = new string[cipher.Length];
                for (int i = 0; i < cipher.Length; i++)
                {
                    charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                    for (int j = 0; j < PasswordList.Length; j++)
                    {
                        if (PasswordList[j].Trim() == charsToEncrypt[i].Trim())
                        {
                            charsEncrypted[i] = decipherTable[j];
                        }
                    }
                }

                for (int i = 0; i < charsEncrypted.Length; i++)
                {
                    crypted += charsEncrypted[i];
                }

                FileLines[i2] = crypted;
            }
        }

        if (index == "keybinding")
        {
            for (int i2 = 0; i2 < FileLines.Length; i2++)
            {
                cipher = string.Empty;
                crypted = string.Empty;
                cipher = FileLines[i2].Trim();


                charsToEncrypt = new string[cipher.Length];
                charsEncrypted = new string[cipher.Length];
                for (int i = 0; i < cipher.Length; i++)
                {
                    charsToEncrypt[i] = System.Convert.ToString(cipher[i]);
                    for (int j = 0; j < PasswordList.Length; j++)
                    {
                        if (PasswordList[j].Trim() == charsToEncrypt[i].Trim())
                        {
                            charsEncrypted[i] = decipherTable[j];
                        }
                    }
                }

                for (int i = 0; i < charsEncrypted.Length; i++)
                {
                    crypted += charsEncrypted[i];
                }

                FileLines[i2] = crypted;
            }
        }
    }

    /// <summary>
    /// Rebuilds Languages from the .txt files in the Localisations folder:
    /// ".../Localisations/English(d).txt" becomes "English", and "(d)" marks that file as the
    /// default. If several files contain "(d)", the last one found wins; if none do,
    /// DefaultLanguageID stays -1.
    /// </summary>
    public void CheckLanguages()
    {
        LanguagePaths = new string[] { };
        Languages = new List<string>();
        DefaultLanguage = string.Empty;
        DefaultLanguageID = -1;

        LanguagePaths = Directory.GetFiles(Application.dataPath + "/Localisations/", "*.txt");
        if (LanguagePaths.Length > 0)
        {
            for (int i = 0; i < LanguagePaths.Length; i++)
            {
                Languages.Add(LanguagePaths[i]);
                Languages[i] = Languages[i].Replace(Application.dataPath + "/Localisations/", string.Empty);
                Languages[i] = Languages[i].Replace(".txt", string.Empty);
                if (Languages[i].Contains("(d)"))
                {
                    DefaultLanguage = Languages[i];
                    DefaultLanguageID = i;
                    DefaultLanguage = DefaultLanguage.Replace("(d)", string.Empty);
                    Languages[i] = Languages[i].Replace("(d)", string.Empty);
                }
            }
        }
    }
}
