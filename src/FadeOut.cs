using UnityEngine;

/// <summary>
/// Covers the screen in black while FadeScreen is on: the cover's alpha moves toward 1 (FadeOut)
/// or 0 (FadeIn) by fadeMultiplier per second and stays there.
/// </summary>
public class FadeOut : MonoBehaviour
{

    public enum Fade
    {
        FadeOut, FadeIn
    }

    public Fade fade;

    public bool FadeScreen;
    public float fadeMultiplier = 0.5f;
    private float alpha;

    // Update is called once per frame
    void Update()
    {
        if (FadeScreen)
        {
            if (fade == Fade.FadeOut)
            {
                alpha = Mathf.MoveTowards(alpha, 1, Time.deltaTime * fadeMultiplier);
            }
            if (fade == Fade.FadeIn)
            {
                alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime * fadeMultiplier);
            }
        }
    }

    void OnGUI()
    {
        GUI.color = new Color(0, 0, 0, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.blackTexture);
    }
}
