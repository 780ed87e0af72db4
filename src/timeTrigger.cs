using UnityEngine;

public class timeTrigger : MonoBehaviour
{
    public tutorialController tc;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Entering ends the tutorial's health refill. Nothing here turns it back on.
        if (other.gameObject.tag == "Player" && tc != null)
        {
            tc.infiniteHealth = false;
        }
    }
}
