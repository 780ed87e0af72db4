/*
 * Gives an enemy a teleport shown with a particle effect. After a one-second start delay it
 * records its first grounded position, blinks back there when it falls more than a unit below it,
 * and blinks beside the target whenever enemyOrientation reports canDash. Each blink waits 0.1
 * seconds of dashTimer before moving the transform, and a blink to the target ends with
 * enemyBehaviour's Flip.
 */
using UnityEngine;

public class enemyBlink : MonoBehaviour
{
    public Transform target;
    public ParticleSystem enemyParticles;

    public bool dashing;
    public float dashTimer;

    public bool mainLocationSet;
    public Vector3 mainLocation;
    public float afkTimer;
    bool returnPosition;
    bool startCooldown;
    float startCooldownTimer;

    enemyOrientation o;
    enemyBehaviour e;
    public GameMenu gamemenu;
    // Start is called before the first frame update
    void Start()
    {
        // Holds back all blinking until startCooldownTimer reaches one second.
        startCooldown = true;
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
        o = GetComponent<enemyOrientation>();
        e = GetComponent<enemyBehaviour>();
        enemyParticles.Stop();
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gamemenu.Pause)
        {
            if (!startCooldown)
            {
                if (!mainLocationSet && o.grounded)
                {
                    mainLocation = transform.position; mainLocationSet = true;
                }

                // Falling more than 1 unit below the recorded mainLocation starts the return blink;
                // afkTimer is never reset, so later falls return at once.
                if (mainLocationSet && transform.position.y < mainLocation.y - 1)
                {
                    afkTimer += 1 * Time.deltaTime;
                    if (afkTimer >= 0.1f)
                    {
                        enemyParticles.Play();
                        // returnPosition sends the pending blink to mainLocation instead of the
                        // target, and it wins if canDash fires at the same time.
                        dashing = true; returnPosition = true;
                    }
                }

                // Re-arms on every frame that canDash stays true, so another blink can follow
                // right after one finishes.
                if (o.canDash)
                {
                    enemyParticles.Play();
                    dashing = true;
                }

                if (dashing)
                {
                    dashTimer += 1 * Time.deltaTime;

                    if (dashTimer >= 0.1f)
                    {
                        if (!returnPosition)
                        {
                            // Lands 5 units on the side the enemy faces away from, then flips
                            // toward the target. For example, facing left (negative scale) with
                            // the target at x 10, it lands at x 5 and turns right, facing the
                            // target.
                            if (transform.localScale.x < 0)
                            {
                                transform.position = target.position - new Vector3(5, 0, 0);
                            }
                            else if(transform.localScale.x > 0)
                            {
                                transform.position = target.position + new Vector3(5, 0, 0);
                            }
                            e.Flip();

                            dashing = false;
                            dashTimer = 0;

                            enemyParticles.Stop();
                        }
                        else
                        {
                            // Only the position is restored; velocity and facing stay as they
                            // were.
                            transform.position = mainLocation;

                            dashing = false;
                            returnPosition = false;
                            dashTimer = 0;
                            enemyParticles.Stop();
                        }
                    }
                }
            }
            else
            {
                startCooldownTimer += 1 * Time.deltaTime;
                if (startCooldownTimer >= 1)
                {
                    startCooldown = false;
                    startCooldownTimer = 0;
                }
            }
        }
    }
}
