/*
 * Runs a close melee attack. When the player is within meleeRange in front of the enemy, it stops
 * enemyBehaviour through its attacking flag and prepares for maxPreparationTimer seconds. It then
 * attacks for maxAttackTimer seconds with the hitbox on and a short lunge, and waits maxCooldown
 * before preparing again. FixedUpdate sets playerInMeleeRange from enemyBehaviour.targetDir, and
 * Update drives the sequence only while grounded. The Animator is shared with enemyBehaviour and
 * receives the attacking, preparation and cooldown flags.
 */
using UnityEngine;

public class enemyMeleeAttack : MonoBehaviour
{
    public Animator anim;
    public BoxCollider2D hitBox;

    //Player in range
    public bool playerInMeleeRange;
    public float meleeRadius;
    public float meleeRange;

    //Start attacking
    public bool attacking;

    //Single attack
    public bool singleAttacking;
    float attackTimer;
    public float maxAttackTimer;
    public float dashSpeed;
    float dashTimer;
    public float maxDashTimer;
    public bool dashCooldown;
    float dashCooldownTimer;
    public float dashCooldownMax;

    public bool cooldown;
    float cooldownTimer;
    public float maxCooldown;
    public bool preparation;
    float preparationTimer;
    public float maxPreparationTimer;
    float followDelayTimer;
    public float maxFollowDelay;

    enemyBehaviour enemy;
    Rigidbody2D rb;
    enemyOrientation o;
    KnockBack k;
    // Start is called before the first frame update
    void Start()
    {
        enemy = GetComponent<enemyBehaviour>();
        rb = GetComponent<Rigidbody2D>();
        // Replaces any Inspector value with enemyBehaviour's Animator, so enemyBehaviour.anim must
        // be assigned.
        anim = enemy.anim;
        o = GetComponent<enemyOrientation>();
        k = GetComponent<KnockBack>();

        hitBox.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        anim.SetBool("attacking", attacking);
        anim.SetBool("preparation", preparation);
        anim.SetBool("attackCooldown", cooldown);
        
        // Airborne frames freeze every timer and leave the hitbox in its last state.
        if (o.grounded)
        {
            if (playerInMeleeRange && enemy.playerInFront)
            {
                // Each return to range gives the full follow delay again.
                followDelayTimer = 0;
                if (!k.knocked)
                {
                    enemy.attacking = true;
                    enemy.Stop();

                    if (!cooldown)
                    {
                        preparation = true;
                    }
                }
            }
            else 
            {
                // After the player leaves range, the enemy stays frozen for maxFollowDelay seconds
                // before enemyBehaviour may follow again.
                if (followDelayTimer < maxFollowDelay)
                {
                    followDelayTimer += 1 * Time.deltaTime;
                }
                else
                {
                    enemy.attacking = false;
                    followDelayTimer = 0;
                }
            }

            if (cooldown)
            {
                cooldownTimer += 1 * Time.deltaTime;
                if (cooldownTimer >= maxCooldown)
                {
                    cooldown = false;
                    cooldownTimer = 0;
                }
            }
            // Pressing F also starts preparation when not on cooldown, whatever the range.
            if (Input.GetKeyDown(KeyCode.F) && !cooldown)
            {
                preparation = true;
            }
            // Knockback pauses the preparation count without clearing it.
            if (preparation && !k.knocked)
            {
                enemy.Stop();
                preparationTimer += 1 * Time.deltaTime;
                if (preparationTimer >= maxPreparationTimer)
                {
                    preparation = false;
                    preparationTimer = 0;
                    singleAttacking = true;
                }
            }
           
            if (singleAttacking)
            {
                singleAttack();
            }

            if (dashCooldown)
            {
                dashCooldownTimer += 1 * Time.deltaTime;
                if (dashCooldownTimer >= dashCooldownMax)
                {
                    dashCooldown = false;
                    dashCooldownTimer = 0;
                }
            }

            // attacking is cleared in the same step that sets cooldown, so the hitbox is on for
            // the frames of the single attack.
            if (attacking && !cooldown)
            {
                hitBox.enabled = true;
            }
            else
            {
                hitBox.enabled = false;
            }
        }
    }

    //Check what's within the melee range
    private void FixedUpdate()
    {
        // There is no inner gap here: any nonzero horizontal offset under meleeRange counts,
        // within the same ±1.5 vertical band. An offset of exactly 0 does not count.
        if ((enemy.targetDir.x > 0 && enemy.targetDir.x < meleeRange) || ((enemy.targetDir.x < 0 && enemy.targetDir.x > -meleeRange)))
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

    public void singleAttack()
    {
        enemy.attacking = true;
        attacking = true;
        attackTimer += 1 * Time.deltaTime;

        // The lunge needs platformCheck to find ground and the dash cooldown to be over. Otherwise
        // the enemy is held still, unless knocked back, in which case its velocity is kept.
        if (o.platformed && !dashCooldown)
        {

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_attack1"))
            { 
                //Lunge towards player
                dash();
            }
        }
        else
        {
            if (!k.knocked)
            {
                enemy.Stop();
            }
        }

        // Resetting dashTimer here lets the next attack lunge again once dashCooldown expires.
        if (attackTimer >= maxAttackTimer)
        {
            attacking = false;
            singleAttacking = false;
            cooldown = true;
            attackTimer = 0;
            dashTimer = 0;
        }

    }

    /// <summary>
    /// Counts only frames spent in enemy_attack1 on ground. After maxDashTimer seconds it stops and
    /// starts dashCooldown, which blocks further lunges until dashCooldownMax elapses.
    /// </summary>
    void dash()
    {
        dashTimer += 1 * Time.deltaTime;

        if (dashTimer <= maxDashTimer)
        {
            rb.velocity = new Vector2(dashSpeed * enemy.direction, rb.velocity.y);
        }
        else
        {
            enemy.Stop();
            dashCooldown = true;
        }
    }
}
