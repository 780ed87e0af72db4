/*
 * Runs the player's three-step melee combo. A press of k_Attack or keypad 0 outside cooldown
 * starts an attack at the current attackIndex, and Update opens and closes the hitbox at fixed
 * times within it. Each attack starts a cooldown; when it expires, attackIndex moves 1, 2, 3 and
 * back to 1, and an expired combo timer also resets it to 1. Nothing here runs while paused, with
 * no health, while Vymyceni is active or while DarkEnergyBall is attacking.
 */
using UnityEngine;

public class playerAttack : MonoBehaviour
{
    public Animator anim;
    public BoxCollider2D hitBox;
    public bool attacking;
    float attackTimer;
    public float maxAttackTimer;
    bool cooldown;
    float cooldownTimer;
    public float maxCooldownTimer;
    public bool combo;
    float comboTimer;
    public float maxComboTimer;
    /// <summary>
    /// Combo step, kept between 1 and 3 and set to 1 in Start.
    /// </summary>
    int attackIndex;
    public KeyBinding keybinding;
    Vymyceni v;
    DarkEnergyBall deb;
    public GameMenu gamemenu;
    public Death death;

    void Start()
    {
        v = GetComponent<Vymyceni>();
        deb = GetComponent<DarkEnergyBall>();
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();
        attackIndex = 1;
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
        death = gameObject.GetComponent<Death>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gamemenu.Pause == false)
        {
            if (death.noHealth == false)
            {
                if (v.active == false)
                {
                    if (deb.attacking == false)
                    {
                        anim.SetBool("attacking", attacking);
                        anim.SetBool("cooldown", cooldown);

                        // A press outside cooldown starts the attack at the current step, restarts
                        // the combo window from zero and sets canDamage on the hitbox's
                        // HitTrigger.
                        if ((Input.GetKeyDown(keybinding.k_Attack) || Input.GetKeyDown(KeyCode.Keypad0)) && cooldown == false)
                        {
                            anim.SetInteger("attackIndex", attackIndex);
                            attacking = true;
                            combo = true;
                            comboTimer = 0;
                            hitBox.GetComponent<HitTrigger>().canDamage = true;
                        }

                        if (attacking == true)
                        {
                            attackTimer += 1 * Time.deltaTime;
                            // From 0.05 seconds into the attack, cooldown starts and steps 1 and 2
                            // open the hitbox.
                            if (attackTimer >= 0.05f)
                            {
                                cooldown = true;
                                if (attackIndex == 1 || attackIndex == 2)
                                {
                                    hitBox.enabled = true;
                                }
                            }
                            // Step 3 opens at 0.2 seconds, so its window lasts 0.05 seconds
                            // against 0.2 for steps 1 and 2.
                            if (attackTimer >= 0.2f)
                            {
                                if (cooldown == false)
                                {
                                    cooldown = true;
                                }
                                if (attackIndex == 3)
                                {
                                    hitBox.enabled = true;
                                }
                            }
                            // Closes the hitbox for every step, and since this check stays true
                            // for the rest of the attack, the hitbox stays closed.
                            if (attackTimer >= 0.25f)
                            {
                                hitBox.enabled = false;
                            }
                            if (attackTimer >= maxAttackTimer)
                            {
                                attacking = false;
                                attackTimer = 0;
                            }
                        }
                        // When maxComboTimer passes after the latest press, the combo goes back to
                        // step 1.
                        if (combo == true)
                        {
                            comboTimer += 1 * Time.deltaTime;
                            if (comboTimer >= maxComboTimer)
                            {
                                attackIndex = 1;
                                comboTimer = 0;
                                combo = false;
                            }
                        }

                        if (cooldown == true)
                        {
                            // Cooldown counts from about 0.05 seconds into the attack, so with
                            // maxCooldownTimer 0.4 the next press is accepted about 0.45 seconds
                            // after the previous one.
                            cooldownTimer += 1 * Time.deltaTime;
                            if (cooldownTimer >= maxCooldownTimer)
                            {
                                cooldown = false;
                                cooldownTimer = 0;
                                // The index moves on only when a cooldown finishes, and a press
                                // during cooldown is ignored.
                                if (attackIndex < 3)
                                {
                                    attackIndex++;
                                }
                                else
                                {
                                    combo = false;
                                    comboTimer = 0;
                                    attackIndex = 1;
                                }
                            }
                        }
                        // The hitbox shape follows attackIndex every frame. The index has already
                        // advanced when cooldown ends, so the box fits the next step before its
                        // press; step 3 has the largest box.
                        if (attackIndex == 1)
                        {
                            hitBox.offset = new Vector2(-0.15f, -0.08f);
                            hitBox.size = new Vector2(0.44f, 0.15f);
                        }
                        else if (attackIndex == 2)
                        {
                            hitBox.offset = new Vector2(-0.15f, -0.04f);
                            hitBox.size = new Vector2(0.44f, 0.25f);
                        }
                        else if (attackIndex == 3)
                        {
                            hitBox.offset = new Vector2(-0.25f, 0.09f);
                            hitBox.size = new Vector2(0.61f, 0.68f);
                        }
                    }
                }
            }
        }
    }
}
