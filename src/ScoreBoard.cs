/*
 * Drives the end-of-run screen. It finds the object tagged Saving, takes its Score, and shows
 * elapsed minutes and deaths. On Start, unless Saved is set, it sorts the best times, records this
 * run and writes them with SaveStats. StartANewGame and GoToMainMenu reset the timer and delete
 * the progress file, so no later load resumes the finished run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreBoard : MonoBehaviour {

    public SaveLoad saveload;
    public Score playerScore;

    private float finalScore;
    public string NewGameSceneName;

    public bool Ranking;

    public Text result;
    public Text deathsResult;
    public GameObject RankingWindow;
    public Text playerName;
    public bool Saved;
    public bool canSign;

    // Use this for initialization
    void Start () {
        saveload = GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>();
        playerScore = saveload.GetComponent<Score>();
        // The time in minutes; for example 4500 s gives 75 minutes.
        finalScore = playerScore.seconds / 60;


        if (!Saved) {
            System.Array.Sort(playerScore.bestTimes);
            CheckResults();
            saveload.SaveStats();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!Ranking) {
            // "F2" gives two decimals; for example, 75 minutes shows as "75.00 min".
            result.text = finalScore.ToString("F2") + " min";
            deathsResult.text = "You died " + playerScore.deaths.ToString() + " times";
        }
        else {
            RankingWindow.SetActive(true);
        }
    }

    public void CheckResults() {
        for (int i = 0; i < 5; i++) {
            // bestTimes was sorted ascending in Start, so this replaces the first entry smaller
            // than the run's seconds and stops. Example: [0,0,0,0,0] with 300 seconds becomes
            // [300,0,0,0,0].
            if (playerScore.seconds > playerScore.bestTimes[i]) {
                playerScore.bestTimes[i] = playerScore.seconds;
                return;
            }
        }
    }

    public void StartANewGame() {
        playerScore.seconds = 0;
        playerScore.canCount = true;
        System.IO.File.Delete(Application.dataPath + "/cache/011000100111010101100111.bug");
        SceneManager.LoadScene(NewGameSceneName.Trim());
    }

    public void GoToMainMenu(){
        playerScore.seconds = 0;
        System.IO.File.Delete(Application.dataPath + "/cache/011000100111010101100111.bug");
        SceneManager.LoadScene("BestMenu");
    }
}
