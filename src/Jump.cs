/*
 * Drives the player's vertical motion: a normal ground jump, one extra air jump, and a launch out
 * of a cling state in which the player's gravity is switched off. Update samples the jump key and
 * keeps a press for FixedUpdate when no physics step ran that frame. FixedUpdate is skipped while
 * the game menu is paused or Death reports no health. Otherwise it tests the ground circle,
 * applies the jump, then resets gravity and the jump flags for the next step. It also releases
 * horizontal input through the freezeMovement flag on horizontalMovement.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{

    public float jumpHeight;

    public Transform groundCheck;
    public float groundCheckRadius;
    public LayerMask WhatIsGround;
    public bool grounded;

    public bool stayInAir;

    public float timeToFall;

    public float wallJumpMaxWaitingTime = 0.2f;


    public bool falling;

    public float fallTimer;

    public float verticalSpeed;

    public bool canDoubleJump;

    public bool jumped;

    public bool wallJump;

    Rigidbody2D rb;

    // A jump press made on a frame without a physics step, kept for the next step.
    bool keptJumpPress;
    /// <summary>
    /// Set by each FixedUpdate and cleared by the next Update. Unity runs fixed steps before Update
    /// within a frame, so when this is true the step has already seen this frame's GetKeyDown, and
    /// keeping the press again would make a second jump on the following step.
    /// </summary>
    bool steppedThisFrame;

    Vymyceni v;

    public horizontalMovement movement;

    public KeyBinding keybinding;

    public GameMenu gamemenu;
    public Death death;
    // Use this for initialization
    void Start()
    {
      rb = GetComponent<Rigidbody2D>();
      movement = gameObject.GetComponent<horizontalMovement>();
      v = GetComponent<Vymyceni>();
      // The KeyBinding is found on a child object named Keybinding, and the GameMenu on a
      // GameMenu-tagged object; Start fails with a null reference if either is missing.
      keybinding = transform.Find("Keybinding").GetComponent<KeyBinding>();
      gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
      death = gameObject.GetComponent<Death>();
    }

    // Update is called once per frame
    void Update()
    {
        // verticalSpeed is only a per-frame copy of the body's y velocity; this class never reads
        // it back.
        verticalSpeed = rb.velocity.y;
        if (!steppedThisFrame && (Input.GetKeyDown(keybinding.k_Jump) || Input.GetKeyDown(KeyCode.JoystickButton1)))
        {
            keptJumpPress = true;
        }
        steppedThisFrame = false;

        // falling is cleared here once the ground check from the last fixed step reports contact;
        // while it is true, FixedUpdate refuses the wall jump.
        if(falling == true && grounded == true)
        {
            falling = false;
        }
    }

    void FixedUpdate()
    {
        steppedThisFrame = true;
        if (!gamemenu.Pause)
        {
            if (!death.noHealth)
            {
                if (groundCheck != null)
                {
                    // Without a groundCheck transform, grounded keeps whatever value it last had
                    // or was given in the inspector.
                    grounded = Physics2D.OverlapCircle(groundCheck.transform.position, groundCheckRadius, WhatIsGround);
                }

                if (!v.active)
                {
                    // Key presses are read in FixedUpdate; a press made on a frame with no
                    // physics step is kept by Update for this step.
                    if (keptJumpPress || Input.GetKeyDown(keybinding.k_Jump) || Input.GetKeyDown(KeyCode.JoystickButton1))
                    {
                        if (!stayInAir)
                        {
                            // Example: on the ground, a press sets y velocity to jumpHeight while
                            // jumped is still false, so canDoubleJump survives. The next airborne
                            // step sets jumped. A second press jumps again and clears
                            // canDoubleJump, and a third press in the air does nothing until
                            // landing resets both flags.
                            if (grounded == true || canDoubleJump == true)
                            {
                                rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
                                if (jumped == true)
                                {
                                    canDoubleJump = false;
                                }
                            }
                        }
                        else
                        {
                            // Only one wall jump happens per cling, because wallJump stays true
                            // until the player is grounded again. With jumpHeight 10 the launch is
                            // 15 upward, and the current horizontal speed is multiplied by five.
                            if (wallJump == false)
                            {
                                if (falling == false)
                                {
                                    movement.freezeMovement = false;
                                    timeToFall = 0;
                                    wallJump = true;
                                    rb.velocity = new Vector2(rb.velocity.x * 5, jumpHeight * 1.5f);
                                }
                            }


                        }
                    }

                    if (stayInAir == true)
                    {
                        if (wallJump == false)
                        {
                            // Only the player's own gravity is turned off while clinging.
                            rb.gravityScale = 0;
                            rb.velocity = Vector2.zero;
                        }
                        else
                        {
                            // After the wall jump, gravity comes back while stayInAir is still
                            // set, so the launch arc falls normally. This also writes the
                            // scene-wide Physics2D.gravity, which every rigidbody uses.
                            Physics2D.gravity = new Vector2(0, -50);
                            rb.gravityScale = 1;
                        }
                    }
                    else
                    {
                        Physics2D.gravity = new Vector2(0, -50);
                        rb.gravityScale = 1;
                        movement.freezeMovement = false;
                        // Landing re-arms both the air jump and the wall jump. Being airborne for
                        // one step sets jumped, which is what lets the next press spend the air
                        // jump.
                        if (grounded == true)
                        {
                            canDoubleJump = true;
                            jumped = false;
                            wallJump = false;
                        }
                        else
                        {
                            jumped = true;
                        }
                    }
                }
            }
        }
        // Cleared on every fixed step, even when paused or dead, so a press kept during a pause
        // does not fire later.
        keptJumpPress = false;
    }
}
