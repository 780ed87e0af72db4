/*
 * Player melee attacks driven by the "Attack_Right" and "Attack_Left" input buttons. While the
 * character is idle, a press sets the attack state and spawns a hit object at the player's
 * position. The hit object is given this component and pushed sideways with a single impulse.
 * PlayAnimation then sets the animator's "Attack_Right" bool for either attack. Once the animator
 * reports that state, it clears the bool and returns to Idle, which re-arms CanAttack on the next
 * Update.
 */
using UnityEngine;

public class Combat : MonoBehaviour
{
    public enum AnimationStates
    {
        Idle,
        AttackLeft,
        AttackRight

    }
    public AnimationStates AnimationState;
    public Animator PlayerAnimator;
    public SpriteRenderer PlayerSpriteRenderer;

    
    public float Health;
    public float MaxHealth;

    public float PlayerDamage;

    public GameObject Hitbox;
    public GameObject HitObject;

    /// <summary>
    /// Allows at most one hit object per attack. SpawnHit clears it, and Update sets it again only
    /// while the state is Idle.
    /// </summary>
    public bool CanAttack = true;

    public Vector3 HitSpawnPosition;

    public float ChancesOfBeingHit = 0.2f;

    public float AnimationDuration;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (AnimationState == AnimationStates.Idle)
        {
         
            CanAttack = true;
            
            if (Input.GetButtonDown("Attack_Right"))
            {
                AnimationState = Combat.AnimationStates.AttackRight;
                SpawnHit();
            }

           // If both buttons are pressed in the same frame, this second SpawnHit spawns nothing
           // because CanAttack is already false, but the state is left as AttackLeft.
           if(Input.GetButtonDown("Attack_Left"))
           {
               AnimationState = Combat.AnimationStates.AttackLeft;
               SpawnHit();
           }
            
        }

        // Runs every frame, so an attack started above is passed to the animator in the same
        // frame.
        PlayAnimation();
    }

    void PlayAnimation()
    {
        if(AnimationState == Combat.AnimationStates.AttackRight || AnimationState == Combat.AnimationStates.AttackLeft)
        {
            PlayerAnimator.SetBool("Attack_Right", true);
        }
        // Checks layer 0 only. The state stays AttackLeft or AttackRight until the animator has
        // actually entered "Attack_Right".
        if(PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack_Right"))
        {
            PlayerAnimator.SetBool("Attack_Right", false);
            AnimationState = Combat.AnimationStates.Idle;
        }
    }

    void SpawnHit()
    {
        if(CanAttack == true)
        {
             HitSpawnPosition = this.gameObject.transform.position;
        GameObject ThisHitObject = Instantiate(HitObject, HitSpawnPosition, Quaternion.identity) ;
        
        HitObjectScript hos = ThisHitObject.GetComponent("HitObjectScript") as HitObjectScript;
        // Gives the hit object this component, so it can read PlayerDamage when it strikes an
        // enemy.
        hos.combat = this;

        Rigidbody HORB = ThisHitObject.GetComponent("Rigidbody") as Rigidbody;
            if(AnimationState == Combat.AnimationStates.AttackRight)
            {
                // One push at any frame rate, the one the force gave at 60 fps over a 0.02 s
                // physics step: an impulse of about 16.7.
                HORB.AddForce(transform.right * 50000 / 60 * 0.02f, ForceMode.Impulse);
            }
            if(AnimationState == Combat.AnimationStates.AttackLeft)
            {
                HORB.AddForce(-transform.right * 50000 / 60 * 0.02f, ForceMode.Impulse);
            }

        CanAttack = false;
        }
       
        
        
    }
   

}
