/*
 * Marks the trap active while the player stays in its 2D trigger. Once the activity has lasted
 * longer than maxActiveTime seconds, the timer resets and the flag is cleared.
 */
using UnityEngine;

public class dartTrapController : MonoBehaviour
{
    public GameObject dartFireBox;

    public bool active;

    public float maxActiveTime;
    private float activeTime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(active == true)
        {
            if(activeTime <= maxActiveTime)
            {
                activeTime += 1 * Time.deltaTime;
            }
            else
            {
                active = false;
                activeTime = 0;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            // Set on every physics step the player stays in the trigger, so a cleared flag is
            // raised again at once.
            active = true;
        }
    }
}
