/*
 * Sets the player's horizontal velocity from the raw Horizontal axis in fixed steps, and each
 * frame mirrors the sprite toward the last movement direction. Knockback stops both movement and
 * turning. The v.active flag zeroes horizontal speed and blocks turning, and pa.attacking also
 * blocks turning. Zero health holds the body still. While freezeMovement is set, the current
 * velocity is left as it is and input is not read; Jump clears that flag.
 */
using UnityEngine;

public class horizontalMovement : MonoBehaviour
{
    public Rigidbody2D rb;
    public bool EaseInOut;
    public float moveSpeed;
    int moveDir;
    float HorizontalAxis;
    public bool freezeMovement;

    public bool turnedRight;

    public bool canTurn;

    KnockBack k;
    Vymyceni v;
    playerAttack pa;
    Health h;

    public GameMenu gamemenu;
    public Death death;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        k = GetComponent<KnockBack>();
        v = GetComponent<Vymyceni>();
        pa = GetComponent<playerAttack>();
        h = GetComponent<Health>();
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
        death = gameObject.GetComponent<Death>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!k.knocked)
        {
          if(canTurn)
            {
                if (!v.active)
                {
                    if (!pa.attacking)
                    {
                        Flip();
                    }
                }
                
            }
        }
    }

    void FixedUpdate()
    {
        if (!gamemenu.Pause)
        {
            if (!death.noHealth)
            {
                if (h.health > 0)
                {
                    if (!k.knocked)
                    {
                        if (!v.active)
                        {
                            moveHorizontal();
                        }
                        else
                        {
                            // While v is active only the horizontal speed is zeroed, so the body
                            // can still fall.
                            rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                    }
                }
                else
                {
                    // At zero health both axes are zeroed on every step, which holds the body in
                    // place.
                    rb.velocity = new Vector2(0, 0);
                }
            }
        }
    }

    void moveHorizontal()
    {
        //Moving

        if (!freezeMovement)
        {
            HorizontalAxis = Input.GetAxisRaw("Horizontal");

            // Only the sign of the axis is used, so any stick tilt gives full moveSpeed. moveDir
            // keeps its value while frozen, and Flip still reads it.
            if (HorizontalAxis > 0)
            {
                moveDir = 1;
            }
            else if (HorizontalAxis < 0)
            {
                moveDir = -1;
            }
            else
            {
                moveDir = 0;
            }


            rb.velocity = new Vector2(moveSpeed * moveDir, rb.velocity.y);
        }
        
        
    }

    void Flip()
    {
        //Flipping Player depending on the direction
        Vector3 tempScale = transform.localScale;
        // Example: scale x 2 with moveDir -1 becomes -2 and sets turnedRight false. moveDir 0
        // never flips, so the sprite keeps facing its last direction.
        if (transform.localScale.x > 0 && moveDir == -1 || transform.localScale.x < 0 && moveDir == 1)
        {
            tempScale.x *= -1;
            transform.localScale = tempScale;
            if(tempScale.x >= 0)
            {
                turnedRight = true;
            }
            else
            {
                turnedRight = false;
            }
        }
    }

    /// <summary>
    /// Clears only the x velocity, so a jump or fall in progress continues.
    /// </summary>
    public void Stop()
    {
        rb.velocity = new Vector2(0, rb.velocity.y);
    }
}
