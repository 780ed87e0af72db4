/*
 * Runs a dash attack in three stages. Preparation holds the enemy still; dashAttacking then
 * launches a short horizontal dash and enables a hitbox once the Animator reaches enemy_attack1; a
 * cooldown follows before the next trigger. FixedUpdate fills playerInMeleeRange from
 * enemyBehaviour.targetDir, and Update combines it with the knockback, fainting and facing state
 * of sibling components. Setting enemyBehaviour.attacking for the whole attack keeps that
 * component from following or turning. All timers advance with Time.deltaTime and stop while the
 * game menu is paused.
 */
using UnityEngine;

public class enemyDashAttack : MonoBehaviour
{
    //Start animation
    public bool preparation;
    float preparationTimer;
    public float maxPreparationTimer;

    //Main Attack
    public bool dashAttacking;
    public float dashAttackTimer;
    public float dashAttackMaxTimer;

    //Player in range (2)
    public bool playerInMeleeRange;
    public float meleeRange;
    public bool playerInShortRange;
    public float shortRange;
    public bool dashCooldown;
    float dashCooldownTime;
    public float maxDashCooldownTime;

    //Hitbox
    public bool hitboxActive;
    float hitboxTime;
    public float maxHitboxTime;

    //Dashes
    public bool dashing;
    public float dashTimer;
    public float maxDashTimer;

    enemyOrientation o;
    Rigidbody2D rb;
    enemyBehaviour enemy;
    KnockBack k;
    Death d;
    public Animator anim;

    public BoxCollider2D hitbox;
    public GameMenu gamemenu;
    // Start is called before the first frame update
    void Start()
    {
        o = GetComponent<enemyOrientation>();
        rb = GetComponent<Rigidbody2D>();
        enemy = GetComponent<enemyBehaviour>();
        k = GetComponent<KnockBack>();
        d = GetComponent<Death>();
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gamemenu.Pause)
        { 
            if (!d.fainted)
            {
                // Parameters are sent before this frame's state changes, so the Animator sees them
                // one frame later.
                anim.SetBool("preparation", preparation);
                anim.SetBool("dashAttacking", dashAttacking);

                if (playerInMeleeRange && !dashCooldown && !k.knocked && enemy.playerInFront)
                {
                    preparation = true;
                    // The cooldown clock starts at the trigger, so maxDashCooldownTime includes
                    // the preparation and attack time.
                    dashCooldown = true;
                }

                if (preparation)
                {
                    enemy.attacking = true;
                    enemy.Stop();
                    preparationTimer += 1 * Time.deltaTime;
                    if (preparationTimer >= maxPreparationTimer)
                    {
                        preparationTimer = 0;
                        preparation = false;
                        dashAttacking = true;
                    }
                }

                if (dashAttacking)
                {
                    // Both timers are 0 only on the first frame of an attack, so the dash starts
                    // once per attack.
                    if (dashTimer == 0 && dashAttackTimer == 0)
                    {
                        dashing = true;
                    }

                    dashAttackTimer += 1 * Time.deltaTime;

                    // hitboxTime stays 0 until the hitbox first opens and is reset only when the
                    // attack ends. The hitbox therefore opens at most once per attack, after the
                    // Animator enters enemy_attack1.
                    if (hitboxTime == 0)
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_attack1"))
                        {
                            hitboxActive = true;
                        }
                    }

                    // A knockback ends the attack, and its dash, early and frees enemyBehaviour
                    // again.
                    if (dashAttackTimer >= dashAttackMaxTimer || k.knocked)
                    {
                        dashAttackTimer = 0;
                        dashAttacking = false;
                        enemy.attacking = false;
                        dashing = false;
                        dashTimer = 0;

                        hitboxTime = 0;
                    }
                }

                if (dashing && dashAttacking)
                {
                    dashTimer += 1 * Time.deltaTime;
                    if (dashAttacking && !k.knocked)
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_attack1"))
                        {
                            if (o.platformed)
                            {
                                // Fixed dash speed of 35 units per second along the facing. When
                                // platformCheck finds no ground, the horizontal speed is held at 0
                                // instead.
                                rb.velocity = new Vector2(35 * enemy.direction, rb.velocity.y);
                            }
                            else
                            {
                                rb.velocity = new Vector2(0, rb.velocity.y);
                            }
                        }
                    }
                    if (dashTimer >= maxDashTimer)
                    {
                        dashing = false;
                        dashTimer = 0;
                    }
                }
                else
                {
                    // Outside a dash, this component sets horizontal velocity to 0 on every
                    // unfainted, unpaused frame.
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }

                if (dashCooldown)
                {
                    dashCooldownTime += 1 * Time.deltaTime;
                    if (dashCooldownTime >= maxDashCooldownTime)
                    {
                        dashCooldown = false;
                        dashCooldownTime = 0;
                    }
                }

                // The hitbox stays enabled until maxHitboxTime seconds have built up since it
                // opened. With 0.2, it closes on the first frame at or past 0.2 seconds.
                if (hitboxActive)
                {
                    hitboxTime += 1 * Time.deltaTime;
                    if (hitboxTime >= maxHitboxTime)
                    {
                        hitboxActive = false;
                    }
                }
                hitbox.enabled = hitboxActive;
            }
            else
            {

                // A fainted enemy has its hitbox and both attack parameters forced off; the flags
                // themselves keep their values.
                hitbox.enabled = false;
                anim.SetBool("preparation", false);
                anim.SetBool("dashAttacking", false);

            }
        }
    }

    private void FixedUpdate()
    {
        if (!gamemenu.Pause)
        { 
            // Horizontal distance must lie strictly between shortRange and meleeRange on either
            // side, and the vertical offset within ±1.5 units. With shortRange 2 and meleeRange 6,
            // an offset of (-4, 1) counts, while (1, 0) and (4, 2) do not.
            if ((enemy.targetDir.x > shortRange && enemy.targetDir.x < meleeRange) || ((enemy.targetDir.x < -shortRange && enemy.targetDir.x > -meleeRange)))
            {
                if (enemy.targetDir.y >= -1.5f && enemy.targetDir.y <= 1.5f)
                {
                    playerInMeleeRange = true;
                }
                else
                {
                    playerInMeleeRange = false;
                }
            }
            else
            {
                playerInMeleeRange = false;
            }
        }
    }
}
