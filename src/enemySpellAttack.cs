/*
 * Holds inspector-set values for an enemy spell attack: preparation and attack timers with their
 * maxima, melee and short distances with matching flags, and a cooldown flag with its limit.
 */
using UnityEngine;

public class enemySpellAttack : MonoBehaviour
{
    public bool preparation;
    float preparationTimer;
    public float maxPreparationTimer;
    public bool spellAttacking;
    float spellAttackTimer;
    public float spellAttackMaxTimer;
    public bool playerInMeleeRange;
    public float meleeRange;
    public bool playerInShortRange;
    public float shortRange;
    public bool spellCooldown;
    float specialCooldownTime;
    public float maxSpecialCooldownTime;
   
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            
        }
    }
}
