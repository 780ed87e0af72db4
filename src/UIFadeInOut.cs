/*
 * Fades a Text or Image on this object between black and white over 1/fadeMultiplier seconds (2
 * seconds at the default 0.5), then stops. Start always begins a fade-in. t resets to zero once
 * FadeUI turns false, so setting FadeUI to true again restarts the fade from its first color.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFadeInOut : MonoBehaviour
{

    public enum Fade
    {
        FadeOut, FadeIn
    }

    public Fade fade;

    private float t;
    public bool FadeUI;
    public Color _color;
    public float fadeMultiplier = 0.5f;

    // Use this for initialization
    void Start()
    {
        FadeUI = true;
        fade = Fade.FadeIn;
    }

    // Update is called once per frame
    void Update()
    {
        if (FadeUI)
        {
            // Color.Lerp clamps t to 0..1, so on the last frame, where t may pass 1, the color
            // still lands exactly on the end color.
            t += Time.deltaTime * fadeMultiplier;
            if (fade == Fade.FadeOut)
            {
                if (gameObject.GetComponent<Text>() != null)
                {
                    gameObject.GetComponent<Text>().color = Color.Lerp(Color.white, Color.black, t);
                }
                if (gameObject.GetComponent<Image>() != null)
                {
                    gameObject.GetComponent<Image>().color = Color.Lerp(Color.white, Color.black, t);
                }
            }

            if (fade == Fade.FadeIn)
            {
                if (gameObject.GetComponent<Text>() != null)
                {
                    gameObject.GetComponent<Text>().color = Color.Lerp(Color.black, Color.white, t);
                }
                if (gameObject.GetComponent<Image>() != null)
                {
                    gameObject.GetComponent<Image>().color = Color.Lerp(Color.black, Color.white, t);
                }
            }
            if (t >= 1)
            {
                FadeUI = false;
            }
        }
        else
        {
            t = 0f;
        }
    }
}
