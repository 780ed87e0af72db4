using UnityEngine;

public class textPositioner : MonoBehaviour
{
    public Transform textPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the target's full position, z included, each frame. Without a target nothing
        // moves.
        if(textPosition != null)
        {
            transform.position = textPosition.position;
        }
    }
}
