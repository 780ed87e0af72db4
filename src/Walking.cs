/*
 * Patrols while the animator's isPatroling flag is set, moving at speed times direction. It
 * reverses when a downward raycast from turnpoint finds no ground within distance, or after more
 * than 5 seconds in one direction.
 */
using UnityEngine;

public class Walking : MonoBehaviour
{
    private Rigidbody2D rb;
    private Animator animator;

    private float timeMoving;

    private bool movingRight = true;
    public float speed;
    public int direction;
    public float distance;

    public Transform turnpoint;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        timeMoving = 0;
    }   

    // Update is called once per frame
    void Update()
    {         
        if (animator.GetBool("isPatroling"))
        {
            rb.velocity = new Vector2(speed * direction, rb.velocity.y);
            RaycastHit2D groundInfo = Physics2D.Raycast(turnpoint.position, Vector2.down, distance);
            timeMoving += Time.deltaTime;          
            // A reversal also mirrors the sprite through ChangeDirection and restarts the 5-second
            // timer.
            if (groundInfo.collider == false || timeMoving > 5)
            {             
                ChangeDirection();
                timeMoving = 0;
            }
        }
    }

    void ChangeDirection()
    {
        // Any direction other than 1, including 0, becomes 1; both branches negate the x scale.
        if(direction == 1)
        {
            var theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
            direction = -1;
        }
        else
        {
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
            direction = 1;
        }
    }
}
