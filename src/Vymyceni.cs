/*
 * Runs the player's execution move on a nearby enemy as a timed chain of phases. FixedUpdate picks
 * one executable collider inside executionRadius. While the game is neither paused nor the player
 * out of health, Update steps the active, spin and execute flags and a separate cooldown, each
 * with its own timer. Spin pulls the camera's z offset in; execute eases it back, marks the
 * target's Death as executed, shakes the camera and adds one to the counter on BaseClosed. Losing
 * the target resets every phase.
 */
using UnityEngine;

public class Vymyceni : MonoBehaviour
{
    public bool canExecute;
    public float executionRadius;
    public LayerMask whatIsExecutable;
    public bool active;
    private float activeTimer;
    public float maxActiveTime;
    public bool cooldown;
    private float cooldownTimer;
    public float maxCooldownTime;
    public bool spin;
    private float spinTimer;
    public float maxSpinTime;
    public bool execute;
    private float executeTimer;
    public float maxExecuteTime;

    public Animator anim;

    public GameObject vymyceniParticle;
    public GameObject executionEffect;
    public Collider2D target;
    public KeyBinding keybinding;

    private horizontalMovement hm;
    private Jump j;
    private cameraFollow cf;
    private KnockBack k;
    private playerAttack pa;
    private DarkEnergyBall deb;
    private float offsetZ;

    private UIOpenDoorScript script;
    public GameMenu gamemenu;
    public Death death;
    // Start is called before the first frame update
    void Start()
    {
        hm = GetComponent<horizontalMovement>();
        j = GetComponent<Jump>();
        cf = Camera.main.GetComponent<cameraFollow>();
        k = GetComponent<KnockBack>();
        pa = GetComponent<playerAttack>();
        deb = GetComponent<DarkEnergyBall>();
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();
        
        if (GameObject.Find("BaseClosed"))
        {
            GameObject openTheDoorMiyavi = GameObject.Find("BaseClosed");
            // Only set when a BaseClosed object exists; without it executions change no enemy
            // counter.
            script = openTheDoorMiyavi.GetComponent<UIOpenDoorScript>();
        }
            
        // Camera z offset to return to; it is taken again at each trigger, so the restore target
        // is the offset from just before that spin.
        offsetZ = cf.offset.z;
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
        death = this.gameObject.GetComponent<Death>();

    }

    // Update is called once per frame
    void Update()
    {
        // While paused or dead nothing here runs, so timers and flags freeze rather than reset.
        if(!gamemenu.Pause && !death.noHealth)
        {
            if (canExecute && target != null)
            {
                Death d = target.gameObject.GetComponent<Death>();
                anim.SetBool("vymyceniActive", active);
                anim.SetBool("vymyceniCooldown", cooldown);
                anim.SetBool("attacking", false);
                // The execute key is the pick-energy binding or joystick button 7.
                if (Input.GetKeyDown(keybinding.k_PickEnergy) || Input.GetKeyDown(KeyCode.JoystickButton7))
                {
                    // A new execution starts only off cooldown, on the ground, on a target not yet
                    // executed, and while neither the normal attack nor the dark ball is in
                    // progress.
                    if (cooldown == false &&
                        j.grounded == true && d.executed == false &&
                        pa.attacking == false
                        && deb.attacking == false
                        )
                    {
                        offsetZ = cf.offset.z;
                        active = true;
                        d.timeToRecover = d.maxTimeToRecover;
                        d.executing = true;
                    }
                }
                if (active == true)
                {
                    // activeTimer only advances once animator layer 0 is in the character_vymyceni
                    // state, so time before that state is entered does not count.
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("character_vymyceni"))
                    {
                        activeTimer += 1 * Time.deltaTime;
                        if (activeTimer >= 0.05f)
                        {
                            cooldown = true;
                            // spinTimer stays non-zero until the execute phase ends, so the spin
                            // starts once per execution although this check repeats every frame.
                            if (spinTimer == 0)
                            {

                                spin = true;
                            }

                        }
                        // The active phase ends after maxActiveTime or on a knockback.
                        if (activeTimer >= maxActiveTime || k.knocked == true)
                        {
                            active = false;
                            activeTimer = 0;
                        }
                    }
                }
                if (spin == true)
                {
                    spinTimer += 1 * Time.deltaTime;
                    // The camera is pulled in only during the first maxSpinTime/3.5 seconds; with
                    // maxSpinTime 0.7 that is 0.2 s, about 6 units at 30 per second.
                    if (spinTimer <= maxSpinTime / 3.5f)
                    {
                        cf.offset.z -= 30 * Time.deltaTime;
                    }
                    if (spinTimer >= maxSpinTime || k.knocked == true)
                    {
                        spin = false;
                        execute = true;
                    }
                }
                if (execute == true)
                {
                    executeTimer += 1 * Time.deltaTime;
                    // Once executeTimer reaches 0.2 s the target is marked executed, one shake is
                    // started and the execution adds one to the door count.
                    if (executeTimer >= 0.2f && d.executed == false)
                    {
                        d.executed = true;
                        StartCoroutine(Camera.main.GetComponent<cameraShake>().Shake(0.45f, 5));
                        if (script != null)
                        {
                            script.currentEnemyCount += 1;
                        }
                    }
                    // Eases the offset back at 75 per second, then pins it to offsetZ so it never
                    // overshoots.
                    if (cf.offset.z < offsetZ)
                    {
                        cf.offset.z += 75 * Time.deltaTime;
                    }
                    else
                    {
                        cf.offset.z = offsetZ;
                    }
                    if (executeTimer >= maxExecuteTime || k.knocked == true)
                    {
                        execute = false;
                        // Clearing spinTimer here is what lets the next activation start a new
                        // spin.
                        spinTimer = 0;
                        executeTimer = 0;
                        
                    }
                }
                if (cooldown == true)
                {
                    // Cooldown counts from 0.05 s into the active phase, apart from spin and
                    // execute, and blocks new triggers until maxCooldownTime passes.
                    cooldownTimer += 1 * Time.deltaTime;
                    if (cooldownTimer >= maxCooldownTime)
                    {
                        cooldown = false;
                        cooldownTimer = 0;
                    }

                }


            }
            else
            {
                // With no target in range every phase and timer is cleared and the camera offset
                // snaps straight back, abandoning any move in progress.
                active = false;
                activeTimer = 0;
                cooldown = false;
                cooldownTimer = 0;
                execute = false;
                spin = false;
                spinTimer = 0;
                executeTimer = 0;
                
                cf.offset.z = offsetZ;
            }
        }
    }
    private void FixedUpdate()
    {
        // OverlapCircle returns one collider on the whatIsExecutable layers within the radius, or
        // null, so a single target is considered per physics step.
        target = Physics2D.OverlapCircle(transform.position, executionRadius, whatIsExecutable);
        canExecute = target != null;
    }
}
