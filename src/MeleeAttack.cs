/*
 * Spawns one lance per slash while the animator's isSlashing flag is set, giving it a direction of
 * 1 or -1 from the sign of the object's x scale. It then waits maxThrowingTime seconds before
 * another lance may spawn. A separate cooldown flag and timer run alongside and are started by the
 * same animator flag.
 */
using UnityEngine;

public class MeleeAttack : MonoBehaviour
{
    private Animator animator;
    public bool slashing;
    public bool slashed;
    public float throwingTime;
    public float maxThrowingTime;
    public float lanceVelocity;
    public float attackDamage;
    public bool cooldown;
    public float cooldownTime;
    public float maxCooldownTime;

    public GameObject LanceSpawnPosition;
    public GameObject LanceObject;

    private void Awake()
    {
        animator = GetComponent<Animator>();        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(animator.GetBool("isSlashing"))
        {
            slashing = true;
            cooldown =true;
        }

        if(slashing){            
            if(!slashed)
            {
                GameObject bullet = Instantiate(LanceObject, LanceSpawnPosition.transform.position, LanceObject.transform.rotation);
                if(transform.localScale.x > 0)
                {
                    bullet.GetComponent<ballController>().direction = 1;
                }
                else
                {
                    bullet.GetComponent<ballController>().direction = -1;
                }
                slashed = true;
            }
           
            // If isSlashing is still set when this timer resets, slashing stays true and the next
            // frame spawns another lance.
            throwingTime  +=1*Time.deltaTime;
            if(throwingTime >= maxThrowingTime)
            {
                slashing = false;
                slashed = false;
                throwingTime = 0;
            }
        }
        
        if(cooldown){

            // The timer advances at 0.2 per second, so a maxCooldownTime of 1 takes 5 seconds to
            // clear.
            cooldownTime += 0.2f*Time.deltaTime;            
            if(cooldownTime >= maxCooldownTime)
            {               
                cooldown = false;
                cooldownTime = 0;
            }
        }                                
    }
}
