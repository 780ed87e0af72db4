/*
 * Plays a fixed caption sequence and then returns to the menu. Each frame it shows captions[i] and
 * advances i every maxCaptionTimer seconds until i reaches 8. After that a camera fade-out is
 * started once and the menu scene loads 3 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class subtitlesController : MonoBehaviour
{
    public Text subtitles;
    public List<string> captions;
    public int i;
    public float captionTimer;
    public float maxCaptionTimer;
    private bool end;
    public float endTimer;
    // Start is called before the first frame update
    void Start()
    {
        i = 0;
        captionTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // captions needs at least nine entries, as i goes up to 8.
        subtitles.text = captions[i];
        if(i == 8)
        {
            end = true;
        }
        if(!end)
        {
            captionTimer += 1 * Time.deltaTime;
            if(captionTimer >= maxCaptionTimer && i < 8)
            {
                i++;
                captionTimer = 0;
            }
        }
        else
        {
            if(Camera.main.GetComponent<FadeOut>().FadeScreen == false)
            {
                Camera.main.GetComponent<FadeOut>().FadeScreen = true;
                Camera.main.GetComponent<FadeOut>().fade = FadeOut.Fade.FadeOut;
            }
            endTimer += 1 * Time.deltaTime;
        }
        // With maxCaptionTimer 4 the last caption appears after 32 s and the menu loads at about
        // 35 s.
        if(endTimer >= 3)
        {
            SceneManager.LoadScene("BB_MENU00");
        }
    }
}
