/*
 * Samples the surroundings on each unpaused physics step, using overlap circles of radius
 * checkRadius against whatIsGround. grounded, platformed and wall report ground at their check
 * points, while canDash is true when dashCheck finds none.
 */
using UnityEngine;

public class enemyOrientation : MonoBehaviour
{
    public Transform groundCheck;
    public Transform platformCheck;
    public Transform wallCheck;
    public Transform dashCheck;
    public float checkRadius;
    public LayerMask whatIsGround;

    public bool grounded;
    public bool platformed;
    public bool wall;
    public bool canDash;
    public GameMenu gamemenu;
    // Start is called before the first frame update
    void Start()
    {
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (!gamemenu.Pause)
        { 
            grounded = Physics2D.OverlapCircle(groundCheck.position, checkRadius, whatIsGround);
            platformed = Physics2D.OverlapCircle(platformCheck.position, checkRadius, whatIsGround);
            wall = Physics2D.OverlapCircle(wallCheck.position, checkRadius, whatIsGround);
            // dashCheck is optional. Without it, canDash keeps its previous value, which is false
            // unless set elsewhere.
            if (dashCheck != null)
            {
                canDash = !Physics2D.OverlapCircle(dashCheck.position, checkRadius, whatIsGround);
            }
        }
    }
}
