using UnityEngine;

/// <summary>
/// Holds the Pause flag that the player and enemy scripts check; Escape toggles it.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public bool Pause;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause = !Pause;
        }
    }
}
