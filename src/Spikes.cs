/*
 * Damages the player while they stay inside this trigger, either setting Health.health to zero
 * (takeFullLife) or subtracting damage. hurt then blocks further hits until the player leaves, so
 * there is at most one hit per entry. hurtAfterTime delays the hit until the player has stayed
 * maxTimeToHurt seconds. hurtWhenFalling applies it only when the player is at least one unit
 * above the spikes.
 */
using UnityEngine;

public class Spikes : MonoBehaviour
{
    public bool takeFullLife;
    public bool hurtWhenFalling;
    private playerBasicAttack basicAttack;
    private Health characterHealth;

    public bool hurtAfterTime;
    public float timeToHurt;
    public float maxTimeToHurt;

    public float damage;

    public bool hurt = false;

    // Use this for initialization
    void Start()
    {
        // GetComponent by name with an as-cast gives null when the component is absent, and Update
        // keeps retrying in that case.
        basicAttack = GameObject.FindGameObjectWithTag("Player").GetComponent("playerBasicAttack") as playerBasicAttack;
        characterHealth = GameObject.FindGameObjectWithTag("Player").GetComponent("Health") as Health;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.FindGameObjectWithTag("Player")!=null)
        {
            // Unity's overloaded null check also treats a destroyed component as false, so
            // components on a new Player object are picked up.
            if (!basicAttack)
            {
                basicAttack = GameObject.FindGameObjectWithTag("Player").GetComponent("playerBasicAttack") as playerBasicAttack;
            }
            if (!characterHealth)
            {
                characterHealth = GameObject.FindGameObjectWithTag("Player").GetComponent("Health") as Health;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player" && !hurt)
        {
            if (takeFullLife)
            {
                if (hurtAfterTime)
                {
                    // The delay grows only while the player stays inside; OnTriggerExit2D resets
                    // it, so leaving early starts the count over.
                    timeToHurt += 1 * Time.deltaTime;
                    if (timeToHurt >= maxTimeToHurt)
                    {
                        if (hurtWhenFalling)
                        {
                            // Example: spikes at y=2 hit only a player at y>=3. A player lower
                            // down takes no damage, yet hurt is still set, so no hit happens until
                            // they exit and enter again.
                            if (characterHealth.gameObject.transform.position.y >= this.transform.position.y + 1)
                            {
                                characterHealth.health = 0;
                            }
                        }
                        else
                        {
                            characterHealth.health = 0;
                        }
                        hurt = true;
                    }
                }
                else
                {
                    if (hurtWhenFalling)
                    {
                        if (characterHealth.gameObject.transform.position.y >= this.transform.position.y + 1)
                        {
                            characterHealth.health = 0;
                        }
                    }
                    else
                    {
                        characterHealth.health = 0;
                    }
                    hurt = true;
                }
            }
            else
            {
                if (hurtAfterTime)
                {
                    timeToHurt += 1 * Time.deltaTime;
                    if (timeToHurt >= maxTimeToHurt)
                    {
                        if (hurtWhenFalling)
                        {
                            if (characterHealth.gameObject.transform.position.y >= this.transform.position.y + 1)
                            {
                                // damage is subtracted once per entry; with damage 10 and health
                                // 30, one stay leaves 20.
                                characterHealth.health -= damage;
                            }
                        }
                        else
                        {
                            characterHealth.health -= damage;
                        }
                        hurt = true;
                    }
                }
                else
                {
                    if (hurtWhenFalling)
                    {
                        if (characterHealth.gameObject.transform.position.y >= this.transform.position.y + 1)
                        {
                            characterHealth.health -= damage;
                        }
                    }
                    else
                    {
                        characterHealth.health -= damage;
                    }
                    hurt = true;
                }
            }
        }
    }

    /// <summary>
    /// The player leaving resets the delay and the flag.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            timeToHurt = 0f;
            hurt = false;
        }
    }
}
