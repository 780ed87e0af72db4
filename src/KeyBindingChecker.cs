/*
 * Finds the SaveLoad component on the Saving-tagged object when one exists, and does nothing each
 * frame.
 */
using UnityEngine;

public class KeyBindingChecker : MonoBehaviour
{
    SaveLoad saveload;

    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Saving") != null)
        {
            saveload = GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
