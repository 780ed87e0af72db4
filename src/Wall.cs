using UnityEngine;

public class Wall : MonoBehaviour
{

    public bool hasPlayerAttached;
    public Jump jump;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Found lazily. Needs a Player-tagged object with a Jump.
        if(!jump)
        {
            jump = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
        }

        // Holding Jump while attached, and not already falling, pins the player to the wall.
        if (hasPlayerAttached && Input.GetButton("Jump") && !jump.falling)
        {
            jump.stayInAir = true;
        }


        // Every Wall shares the one Jump, so only the wall the player is attached to counts
        // timeToFall.
        if (hasPlayerAttached && jump.stayInAir == true)
        {
              jump.timeToFall += 1 * Time.deltaTime;
            jump.movement.freezeMovement = true;

            // After wallJumpMaxWaitingTime seconds pinned, the player drops.
            if(jump.timeToFall >= jump.wallJumpMaxWaitingTime)
            {
                PlayerFall();
            }
        }
        
    }

    /// <summary>
    /// falling is set so the hold check above cannot re-pin the player right away.
    /// </summary>
    private void PlayerFall()
    {
        jump.stayInAir = false;
        jump.wallJump = false;
        jump.falling = true;
        jump.timeToFall = 0;
    }
}
