/*
 * Holds the player's current key for each action, with defaults set on the fields. At start it
 * asks SaveLoad to load the keybinding category when the binding cache file exists. keyAssigned is
 * an empty component.
 */
using UnityEngine;

public class keyAssigned : MonoBehaviour
{
}

public class KeyBinding : MonoBehaviour
{
    public SaveLoad saveload;

    public KeyCode k_Dash = KeyCode.Q;
    public KeyCode k_Jump = KeyCode.Space;
    public KeyCode k_Attack = KeyCode.X; 
    public KeyCode k_DarkBall = KeyCode.C;

    public KeyCode k_PickEnergy = KeyCode.E;

    
    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Saving") != null)
        {
            saveload = GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>();
        }

        if (System.IO.File.Exists(Application.dataPath + @"/cache/011010110110010101111001.bug"))
        {
            saveload.Load(false, "keybinding");
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
