/*
 * Throws a lance while the animator's isThrowing flag is set. On the first frame of a throw it
 * instantiates LanceObject at the spawn point and sets its ballController direction from the sign
 * of the x scale. It then holds for maxThrowingTime seconds before the next throw can spawn. A
 * cooldown timer is started by the same flag and counts separately.
 */
using UnityEngine;

public class SpearThrow : MonoBehaviour
{
    private Animator animator;
    
    public _EnemyState EnemyState;

    public bool throwing;
    public bool threw;
    public float throwingTime;
    public float maxThrowingTime;
    public float lanceVelocity;
    public float attackDamage;
    public bool cooldown;
    public float cooldownTime;
    public float maxCooldownTime;

    public enum _EnemyState
    {
        Idle = 0,
        Throwing = 1
    }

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
        if(animator.GetBool("isThrowing"))
        {
            throwing = true;
            cooldown =true;
        }

        if(throwing){            
            // threw keeps a single throw from spawning a lance on every frame.
            if(!threw)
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
                threw = true;
            }
           
            throwingTime  +=1*Time.deltaTime;

            if(throwingTime >= maxThrowingTime)
            {
                throwing = false;
                threw = false;
                throwingTime = 0;
            }          
        }
        
        if(cooldown){

            // This counts in real seconds; cooldown is set again on each frame isThrowing holds,
            // but this timer is not reset there.
            cooldownTime += 1*Time.deltaTime;            
            if(cooldownTime >= maxCooldownTime)
            {               
                cooldown = false;
                cooldownTime = 0;
            }
        }                                
    }
}
