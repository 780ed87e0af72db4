using UnityEngine;

public class WallTrigger : MonoBehaviour
{

    Wall wall;

    // Start is called before the first frame update
    void Start()
    {
        // The parent must carry a Wall component.
        wall = transform.parent.GetComponent("Wall") as Wall;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            wall.hasPlayerAttached = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // Leaving the wall releases the hold so the player is not left frozen off it, and
            // the next cling gets the full waiting time.
            if(wall.jump.stayInAir == true)
            {
                wall.jump.stayInAir = false;
            }
            wall.jump.timeToFall = 0;
            wall.hasPlayerAttached = false;
        }
    }
}
