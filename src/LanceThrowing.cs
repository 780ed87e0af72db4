/*
 * Throws a lance on the T key. A press spawns one copy of LanceObject at the spawn point's
 * position with the prefab's own rotation. A throwing timer then runs for maxThrowingTime before
 * another spawn can happen. A separate cooldown timer starts with each press and counts to
 * maxCooldownTime.
 */
using UnityEngine;

public class LanceThrowing : MonoBehaviour
{
    public enum _EnemyState
    {
        Idle,
        Throwing
    };

    public _EnemyState EnemyState;

    //bool attack
    public bool throwing = false;
    public bool threw = false;
    //float attack time
    public float throwingTime = 0;
    public float maxThrowingTime = 0.7f;

    //lance velocity
    public float lanceVelocity = 5.0f;

    //attack damage
    public float attackDamage = 5f;

    //cooldown
    public bool cooldown = false;
    //float cooldowntime
    public float cooldownTime = 0;
    public float maxCooldownTime = 1f;

    //the spawn position
    public GameObject LanceSpawnPosition;

    //the lance itself
    public GameObject LanceObject;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.T))
        {
            // A press during an active throw only sets the flags again; threw is still true and
            // throwingTime keeps running, so no second lance spawns.
            throwing = true;
            cooldown = true;
        }

        if(throwing == true)
        {
            // threw makes the lance spawn once per throw rather than on every frame of the
            // throwing window.
            if (threw == false)
            {
                GameObject Lance = Instantiate(LanceObject, LanceSpawnPosition.transform.position, LanceObject.transform.rotation);

                Debug.Log(Lance.name);

                threw = true;
            }

            // Example: at 60 frames per second each frame adds about 0.0167, so the default 0.7
            // ends the throw after about 42 frames and clears threw for the next press.
            throwingTime += 1f * Time.deltaTime;

            if(throwingTime >= maxThrowingTime)
            {
                throwing = false;
                threw = false;
                throwingTime = 0;
            }
        }

        if (cooldown == true)
        {
            cooldownTime += 1f * Time.deltaTime;

            if (cooldownTime >= maxCooldownTime)
            {
                cooldown = false;
                cooldownTime = 0;
            }
        }
    }
}
