/*
 * Runs a timed melee attack. When the attack key is pressed and no cooldown is active, the
 * HitTrigger is armed, the hitbox collider is enabled for maxAttackTime, and a separate cooldown
 * of maxCooldownTime starts. attackClick stays true for the first 0.05 seconds, so the Animator
 * gets a short click signal beside the longer attacking flag. comboLength is never raised here;
 * while it is above zero, its timer runs until it resets the combo.
 */
using UnityEngine;

public class playerBasicAttack : MonoBehaviour
{

    //reference to player hitbox
    public Transform hitBox;

    //the hitbox that you actually see
    public Transform hitBoxRepresent;

    //attacking bool
    public bool attacking = false;
    public bool attackClick = false;

    //float attack time
    public float attackTime = 0;
    public float maxAttackTime = 0.7f;

    //attack damage
    public float attackDamage = 5f;

    //bool cooldown
    public bool cooldown = false;
    //float cooldowntime
    public float cooldownTime = 0;
    public float maxCooldownTime = 1f;

    public float comboLastHitTime = 0;
    public float maxComboLastHitTime = 0.7f;

    //short comboLength
    public short comboLength = 0;

    //private stuff
    Collider2D hitBoxCollider;

    public HitTrigger hitTrigger;

    public Animator anim;

    public KeyBinding keybinding;

    // Use this for initialization
    void Start()
    {
        hitBoxCollider = hitBox.GetComponent<BoxCollider2D>();
        keybinding = transform.Find("Keybinding").GetComponent<KeyBinding>();
    }

    void Update()
    {

        //animation crap
        anim.SetBool("attacking", attacking);
        // Animator parameters are set before this frame's input and timers, so the Animator sees
        // each flag change one frame late.
        anim.SetBool("attackClick", attackClick);

        // The HitTrigger is fetched from the hitbox every frame, so it must sit on the same object
        // as the BoxCollider2D.
        hitTrigger = hitBoxCollider.GetComponent<HitTrigger>();

        //inputs for attack
        if (Input.GetKeyDown(keybinding.k_Attack) && cooldown == false)
        {
            attackClick = true;
            anim.SetInteger("attackIndex", 4);

            hitTrigger.canDamage = true;
            attacking = true;
            // With the defaults the hitbox is live for 0.7 seconds and the next press is accepted
            // after 1 second, leaving 0.3 seconds with neither.
            cooldown = true;
        }

        //attacking timer stuff
        if (attacking == true)
        {
            hitBoxCollider.enabled = true;
            attackTime += 1f * Time.deltaTime;

            if (attackTime >= maxAttackTime)
            {
                attacking = false;
                attackTime = 0;
            }

            if (attackTime >= 0.05f)
            {
                attackClick = false;

            }
        }
        else
        {
            hitBoxCollider.enabled = false;
        }

        //cooldown timer stuff
        if (cooldown == true)
        {
            cooldownTime += 1f * Time.deltaTime;

            if (cooldownTime >= maxCooldownTime)
            {
                cooldown = false;
                cooldownTime = 0;
            }
        }

        //combo stuff
        if (comboLength > 0)
        {
            // Example: once comboLength is above zero, the timer counts up to 0.7 seconds, then
            // the combo resets and the zero check below clears the timer for the next chain.
            if (comboLastHitTime < maxComboLastHitTime)
            {
                comboLastHitTime += 1f * Time.deltaTime;
            }
            else
            {
                comboLength = 0;
            }
        }

        if (comboLength == 0)
        {
            comboLastHitTime = 0;
        }

    }
}
