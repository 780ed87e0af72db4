/*
 * Runs an enemy's special attack as a timed state machine. FixedUpdate sorts the player into a
 * short band or a melee band from enemy.targetDir. Update uses those flags to move through
 * preparation, attacking and cooldown, each counted with Time.deltaTime against its max value.
 * Preparation may launch the enemy, and when it expires the attack and the cooldown start
 * together. Nothing runs while the menu is paused, and a fainted enemy has all of its state
 * cleared every frame.
 */
using UnityEngine;

public class enemySpecialAttack : MonoBehaviour
{
    public bool preparation;
    float preparationTimer;
    public float maxPreparationTimer;
    public bool specialAttacking;
    float specialAttackTimer;
    public float specialAttackMaxTimer;

    public bool playerInMeleeRange;
    public float meleeRange;
    public bool playerInShortRange;
    public float shortRange;
    /// <summary>
    /// True from the frame the attack starts until specialCooldownTime reaches
    /// maxSpecialCooldownTime, and it blocks new preparation from both range checks.
    /// </summary>
    public bool specialCooldown;
    float specialCooldownTime;
    public float maxSpecialCooldownTime;
    public bool hitboxActive;
    /// <summary>
    /// Time the hitbox has been open in the current attack; it stays nonzero until the attack ends,
    /// which stops the hitbox from reopening.
    /// </summary>
    float hitboxTime;
    public float maxHitboxTime;


    public Animator anim;
    public BoxCollider2D hitbox;



    enemyOrientation o;
    Rigidbody2D rb;
    enemyBehaviour enemy;
    KnockBack k;
    Death death;
    /// <summary>
    /// Public, but Start replaces it with the GameMenu on the object tagged GameMenu, so that
    /// object must exist when Start runs.
    /// </summary>
    public GameMenu gamemenu;

    void Start()
    {
        o = GetComponent<enemyOrientation>();
        rb = GetComponent<Rigidbody2D>();
        enemy = GetComponent<enemyBehaviour>();
        k = GetComponent<KnockBack>();
        death = GetComponent<Death>();
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gamemenu.Pause == false)
        {
            if (death.fainted == false)
            {
                anim.SetBool("specialPreparation", preparation);
                anim.SetBool("specialAttacking", specialAttacking);

                // Either band starts preparation while cooldown is off, calling enemy.Flip first
                // when playerInFront is false; this repeats every frame until cooldown starts.
                if (playerInMeleeRange || playerInShortRange)
                {
                    if (specialCooldown == false)
                    {

                        if (enemy.playerInFront == true)
                        {
                            preparation = true;
                        }
                        else
                        {
                            enemy.Flip();
                            preparation = true;
                        }
                    }
                }

                if (preparation == true)
                {
                    anim.SetBool("moving", false);
                    preparationTimer += 1 * Time.deltaTime;
                    enemy.attacking = true;
                    // Launches only when grounded with the player in the melee band. On a platform
                    // the velocity becomes 10 times direction forward and 15 up, but only during
                    // enemy_attack_prep2; off a platform it becomes 15 straight up.
                    if (o.grounded && playerInMeleeRange)
                    {
                        if (o.platformed)
                        {
                            if (playerInMeleeRange == true)
                            {
                                if (anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_attack_prep2"))
                                {
                                    rb.velocity = new Vector2(10 * enemy.direction, 15);
                                }
                            }
                        }
                        else
                        {
                            rb.velocity = new Vector2(0, 15);
                        }
                    }
                    // Example: a maxPreparationTimer of 0.5 at 60 fps ends after about 30 frames,
                    // and the attack and the cooldown begin on that same frame.
                    if (preparationTimer >= maxPreparationTimer)
                    {
                        preparation = false;
                        preparationTimer = 0;
                        specialCooldown = true;
                        specialAttacking = true;
                    }
                }
                if (specialAttacking == true)
                {
                    // Off a platform, enemy.Stop is called on every frame of the attack.
                    if (o.platformed == false)
                    {
                        enemy.Stop();
                    }
                    // The hitbox opens only in the enemy_attack2 state, and only while hitboxTime
                    // is still 0; hitboxTime returns to 0 only when the attack ends.
                    if (hitboxTime == 0)
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_attack2"))
                        {
                            hitboxActive = true;
                        }
                    }

                    specialAttackTimer += 1 * Time.deltaTime;
                    // Ending the attack also zeroes hitboxTime so the next attack can open the
                    // hitbox again.
                    if (specialAttackTimer >= specialAttackMaxTimer)
                    {
                        enemy.attacking = false;
                        specialAttacking = false;
                        specialAttackTimer = 0;
                        hitboxTime = 0;
                        enemy.Stop();
                    }

                }




                // Cooldown runs alongside the attack. With maxSpecialCooldownTime 3 and
                // specialAttackMaxTimer 1, the enemy waits about 2 seconds after the attack ends
                // before it can prepare again.
                if (specialCooldown)
                {
                    specialCooldownTime += 1 * Time.deltaTime;
                    if (specialCooldownTime >= maxSpecialCooldownTime)
                    {
                        specialCooldown = false;
                        specialCooldownTime = 0;
                    }
                }

                if (playerInShortRange)
                {
                    // In the short band the enemy is held in attack mode and stopped unless
                    // knocked back or cooling down. Preparation here also needs the player in
                    // front and does no turning.
                    if (k.knocked == false && specialCooldown == false)
                    {
                        enemy.attacking = true;
                        enemy.Stop();

                    }
                    if (specialAttacking == false && specialCooldown == false)
                    {
                        if (enemy.playerInFront == true)
                        {
                            preparation = true;
                        }

                    }
                }



                // The window closes once hitboxTime reaches maxHitboxTime, and the collider copies
                // hitboxActive every frame below.
                if (hitboxActive == true)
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
                // While fainted, the hitbox and animator flags are forced off every frame, and the
                // timers, cooldown and hitbox window are cleared.
                hitbox.enabled = false;
                anim.SetBool("specialPreparation", false);
                anim.SetBool("specialAttacking", false);
                preparation = false;
                preparationTimer = 0;
                enemy.attacking = false;
                specialAttacking = false;
                specialAttackTimer = 0;
                specialCooldown = false;
                specialCooldownTime = 0;
                hitboxActive = false;
                hitboxTime = 0;
            }
        }
    }

    private void FixedUpdate()
    {
        if (gamemenu.Pause == false)
        {
            // The melee band is an x strictly between shortRange and meleeRange on either side,
            // and the short band is strictly between 0 and shortRange. Both need y within 1.5, so
            // at most one flag is true. With ranges 1 and 3, (2, 0.5) is melee and (2, 2) is
            // neither.
            if ((enemy.targetDir.x > shortRange && enemy.targetDir.x < meleeRange) || (enemy.targetDir.x < -shortRange && enemy.targetDir.x > -meleeRange))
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

            if ((enemy.targetDir.x > 0 && enemy.targetDir.x < shortRange) || (enemy.targetDir.x < 0 && enemy.targetDir.x > -shortRange))
            {
                if (enemy.targetDir.y >= -1.5f && enemy.targetDir.y <= 1.5f)
                {
                    playerInShortRange = true;
                }
                else
                {
                    playerInShortRange = false;
                }
            }
            else
            {
                playerInShortRange = false;
            }
        }
    }
}
