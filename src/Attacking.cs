/*
 * While the animator's isSlashing flag is set, each frame the enemy turns to face the player taken
 * from EnemyAI in Awake and moves horizontally toward them at movespeed, halting once the
 * horizontal gap is within 3 units.
 */
using UnityEngine;

public class Attacking : MonoBehaviour
{
    public Vector3 targetDir;
    public float movespeed;
    public int direction;
    private Rigidbody2D rb;    
    private Animator animator;
    private GameObject player;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        // The player is read through the Animator's GameObject, so an EnemyAI component must sit
        // on the same object.
        player = animator.GetComponent<EnemyAI>().GetPlayer();
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(animator.GetBool("isSlashing"))
        {                       
            targetDir = player.transform.position - transform.position;
            direction = getDirection();

            Flip();

            // Beyond 3 units on x the enemy closes in; inside that band x velocity is zeroed while
            // y is kept, so gravity still applies.
            if(targetDir.x > 3 || targetDir.x < -3)
                rb.velocity = new Vector2(movespeed*direction, rb.velocity.y);            
            else
                rb.velocity = new Vector2(0, rb.velocity.y);
        } 
    }

    void Flip()
    {
        if ((targetDir.x > 0 && transform.localScale.x < 0) || (targetDir.x < 0 && transform.localScale.x > 0))
        {
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }

    int getDirection()
    {
        if (targetDir.x > 0)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
}
