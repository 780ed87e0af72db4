/*
 * Makes a one-way platform the player can drop through. While hasPlayerOnIt is true, pressing S or
 * Down sets disabled. That makes physics ignore collisions between this collider and the player's
 * until maxTimeToReactivate seconds pass; then disabled clears and the timer resets. A Jump press
 * sets the PlatformEffector2D rotationalOffset to zero.
 */
using UnityEngine;

public class verticalPlatform : MonoBehaviour
{
    private PlatformEffector2D pe2d;
    public GameObject Player;

    public bool disabled;

    public float timeToReactivate;
    public float maxTimeToReactivate;

    public bool hasPlayerOnIt;

    // Use this for initialization
    void Start()
    {
        pe2d = GetComponent<PlatformEffector2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            if (!Player)
            {
                Player = GameObject.FindGameObjectWithTag("Player");
            }

            if (hasPlayerOnIt)
            {
                if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    disabled = true;
                }
            }

            if (Input.GetButtonDown("Jump"))
            {
                pe2d.rotationalOffset = 0;
            }

            if (disabled)
            {
                // Applied every frame while disabled, so the player keeps falling through even if
                // the collision state is changed elsewhere.
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), Player.GetComponent<Collider2D>(), true);
                timeToReactivate += 1 * Time.deltaTime;
                if (timeToReactivate >= maxTimeToReactivate)
                {
                    disabled = false;
                }
            }
            else
            {
                // Runs every frame, so collisions are re-enabled on the first frame after the
                // timer runs out.
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), Player.GetComponent<Collider2D>(), false);
                timeToReactivate = 0;
            }
        }
    }
}
