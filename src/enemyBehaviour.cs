/*
 * Runs an enemy's patrol and chase logic on a 2D rigidbody. FixedUpdate decides whether the player
 * is spotted, using an overlap circle for range and a linecast from wallCheck for sight, and keeps
 * the chase going for maxCombatLeaveTime after the player leaves range. Update turns that into
 * patrolling or following, and skips both while the enemy is knocked back or fainted. Facing is
 * stored only in the sign of localScale.x, which direction, Flip and the attack components read.
 * Attack scripts set attacking to freeze following and turning, and the GameMenu pause flag halts
 * everything.
 */
using UnityEngine;

public class enemyBehaviour : MonoBehaviour
{
    public float moveSpeed;
    public bool patroling;
    public bool followingPlayer;
    public bool attacking;

    public GameObject target;

    public float maxFlipDelay;
    private float flipTimer;
    public float maxFlipTime;
    public float playerRangeRadius;
    public LayerMask whatIsPlayer;

    public bool playerInRange;
    public bool playerSpotted;

    public bool playerInFront;

    /// <summary>
    /// Seconds spent chasing without a sighting. It is reset to 0 on each sighting and when the
    /// chase is dropped.
    /// </summary>
    public float combatLeaveTimer;
    public float maxCombatLeaveTime;

    /// <summary>
    /// +1 when localScale.x is positive, otherwise -1. It is refreshed at the end of each unpaused
    /// Update and used as the movement sign here and in other components.
    /// </summary>
    public int direction;
    private int targetDirection;

    /// <summary>
    /// Vector from this enemy to the target, refreshed each Update while the target exists. It
    /// keeps its last value once the target is gone.
    /// </summary>
    public Vector3 targetDir;
    private float flipDelayTimer;

    private KnockBack kb;
    private enemyOrientation o;
    private Rigidbody2D rb;
    private Death d;
    public Animator anim;
    public GameMenu gamemenu;
    // Start is called before the first frame update
    void Start()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }
        o = GetComponent<enemyOrientation>();
        rb = GetComponent<Rigidbody2D>();
        kb = GetComponent<KnockBack>();
        d = GetComponent<Death>();
        // Requires an object tagged GameMenu that carries a GameMenu component, because its Pause
        // flag is read every frame.
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gamemenu.Pause)
        {
            anim.SetBool("knockback", kb.knocked);
            anim.SetBool("grounded", o.grounded);
            // Knockback and fainting skip all movement decisions, leaving the current velocity
            // untouched here.
            if (!kb.knocked && !d.fainted)
            {
                if (playerSpotted)
                {
                    patroling = false;
                    followingPlayer = true;
                }
                else
                {
                    followingPlayer = false;
                    patroling = true;
                }

                if (patroling)
                {
                    patrol();
                }

                if (followingPlayer)
                {
                    followPlayer();
                }
            }
            if (d.fainted)
            {
                Stop();
            }

            if (target != null)
            {
                targetDir = target.transform.position - transform.position;
            }

            // Computed after patrol or followPlayer ran, so a Flip made this frame affects
            // movement from the next frame on.
            direction = getDirection();
            targetDirection = getTargetDirection();

            playerInFront = getPlayerInFront();
        }
    }

    private void FixedUpdate()
    {
        if (!gamemenu.Pause)
        { 
            if (target != null)
            {
                // playerInRange comes from the previous physics step, because the overlap test
                // runs at the end of this method.
                if (playerInRange)
                {
                    // Linecast returns the first collider on the line. Sight counts only if that
                    // collider is the Player-tagged one, so a wall in between blocks it.
                    RaycastHit2D hit = Physics2D.Linecast(o.wallCheck.position, target.transform.position);
                    Debug.DrawLine(o.wallCheck.position, target.transform.position, Color.red);
                    if (hit.collider != null)
                    {
                        if (hit.collider.tag == "Player")
                        {
                            playerSpotted = true;
                            combatLeaveTimer = 0;
                        }
                    }
                }
                else if (!playerSpotted || !playerInRange)
                {
                    if (followingPlayer)
                    {
                        if (combatLeaveTimer < maxCombatLeaveTime)
                        {
                            combatLeaveTimer += 1 * Time.deltaTime;
                        }
                        else
                        {
                            playerSpotted = false;
                            combatLeaveTimer = 0;
                        }
                    }
                }
                playerInRange = Physics2D.OverlapCircle(transform.position, playerRangeRadius, whatIsPlayer);
            }
            // If the player is destroyed, stop following him, and go back to patrolling
            else
            {
                playerSpotted = false;
                playerInRange = false;
                followingPlayer = false;
                patroling = true;
            }
        }
    }

    /// <summary>
    /// Negates localScale.x, mirroring the sprite and reversing the facing that getDirection
    /// reports.
    /// </summary>
    public void Flip()
    {
        Vector3 charScale = transform.localScale;
        float standardScale = charScale.x;
        if (charScale.x == standardScale)
        {
            charScale.x *= -1;
            transform.localScale = charScale;
        }
    }

    void faceTarget()
    {
        if(!attacking)
        { 
            // Acts only while the target is behind the current facing. The delay timer is reset
            // only by a flip, so time built up during an earlier turn counts toward the next one.
            if ((transform.localScale.x > 0 && targetDir.x < 0) || (transform.localScale.x < 0 && targetDir.x > 0))
            {
                if (flipDelayTimer < maxFlipDelay)
                {
                    flipDelayTimer += 1 * Time.deltaTime;
                }
                else
                {
                    Flip();
                    flipDelayTimer = 0;
                }
            }
        }
    }

    public int getDirection()
    {
        // A scale of exactly 0 counts as -1.
        if (transform.localScale.x > 0)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    int getTargetDirection()
    {
        if (targetDir.x > 0)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    void patrol()
    {
        moveForward(direction);
        if (!o.platformed || o.wall)
        {
            Stop();

            // int Random.Range excludes its upper bound, so with maxFlipTime 4 this draws 2, 3 or
            // 4 anew each frame. The flip happens on the first frame the accumulated wait reaches
            // that frame's draw.
            int randomNumber = Random.Range(2, Mathf.RoundToInt(maxFlipTime) + 1);

            // flipTimer is reset only by a flip, so waiting time from an earlier ledge or wall
            // carries over.
            flipTimer += 1 * Time.deltaTime;
            if (flipTimer >= randomNumber)
            {
                Flip();
                flipTimer = 0;
            }
        }
    }

    void moveForward(int dir)
    {
        if (!gamemenu.Pause)
        {
            rb.velocity = new Vector2(moveSpeed * dir, rb.velocity.y);
            anim.SetBool("moving", true);
        }
        else
        {
            Stop();
        }
    }

    public void Stop()
    {
        rb.velocity = new Vector2(0, rb.velocity.y);
        anim.SetBool("moving", false);
    }

    void followPlayer()
    {
        if (!attacking)
        {
            faceTarget();
            // Walks in the direction it faces, not toward the target; faceTarget turns it first,
            // after its delay. It stops when platformCheck finds no ground or a wall is detected.
            if (o.platformed && !o.wall)
            {
                moveForward(direction);
            }
            else if (!o.platformed || o.wall)
            {
                Stop();
            }
        }
    }

    bool getPlayerInFront()
    {
        // True when the facing and the target's side agree. A target with targetDir.x of 0 is
        // never in front.
        if ((transform.localScale.x > 0 && targetDir.x > 0) || (transform.localScale.x < 0 && targetDir.x < 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
