/*
 * Child trigger that sets hasPlayerOnIt on the parent verticalPlatform on entry and clears it on
 * exit; the drop-through input works only while that flag is true.
 */
using UnityEngine;

public class verticalPlatformTrigger : MonoBehaviour
{

    verticalPlatform vP;

    // Use this for initialization
    void Start()
    {
        // Requires the parent object to carry a verticalPlatform component.
        vP = transform.parent.GetComponent("verticalPlatform") as verticalPlatform;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            vP.hasPlayerOnIt = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            vP.hasPlayerOnIt = false;
        }
    }
}
