/*
 * While the animator's isChasing flag is set, moves the enemy horizontally toward the target
 * object at movespeed. It turns the enemy to face the target and stops horizontal movement within
 * 3 units on x.
 */
using UnityEngine;

public class Runing : MonoBehaviour
{
    public GameObject target;
    public Vector3 targetDir;
    public float movespeed;
    public int direction;
    private Rigidbody2D rb;
    private Animator animator;
    private GameObject player;

    private void Awake()
    {
        animator = GetComponent<Animator>();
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
        if(animator.GetBool("isChasing"))
        {
            // Direction comes from the target field set in the Inspector, not from the player
            // fetched in Awake.
            targetDir = target.transform.position - transform.position;
            direction = getDirection();

            Flip();

            if(targetDir.x > 3 || targetDir.x < -3)
                rb.velocity = new Vector2(movespeed*direction, rb.velocity.y);            
            else
                rb.velocity = new Vector2(0, rb.velocity.y);
        } 
    }

    void Flip()
    {
        // Flips only when the scale's sign disagrees with the target's side; at exactly zero x
        // offset the facing is left alone.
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
