/*
 * Shows whether the player's execute ability is ready. Start finds Vymyceni and the Keybinding
 * child on the Player-tagged object and labels the icon with one letter of k_PickEnergy. Each
 * frame, Update copies canExecute into active and sets the alpha of the fill, background and label
 * to 1 when it is true and 0.35 when it is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class executionTimer : MonoBehaviour
{
    public Image fill;
    public Image background;
    public Text keybind;
    public Vymyceni playerVymyceni;
    public bool active;
    KeyBinding keybinding;
    void Start()
    {
        playerVymyceni = GameObject.FindGameObjectWithTag("Player").GetComponent<Vymyceni>();
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();
        string text = keybinding.k_PickEnergy.ToString().ToLower();
        // Takes the first character of the lowercased name, so a value that prints as Space shows
        // s; an empty name would fail here.
        keybind.text = text[0].ToString();
    }


    void Update()
    {
        active = playerVymyceni.canExecute;
        if(active == false)
        {
            Color color = fill.color;
            color.a = 0.35f;
            fill.color = color;

            color = background.color;
            color.a = 0.35f;
            background.color = color;

            color = keybind.color;
            color.a = 0.35f;
            keybind.color = color;
        }
        else
        {
            Color color = fill.color;
            color.a = 1f;
            fill.color = color;

            color = background.color;
            color.a = 1;
            background.color = color;

            color = keybind.color;
            color.a = 1f;
            keybind.color = color;
        }
    }
}
