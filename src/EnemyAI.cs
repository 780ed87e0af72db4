/*
 * Each frame, finds the Player-tagged object, passes the enemy's distance to it into the Animator
 * and casts a 2D ray along the facing direction to set visibility.
 */
using UnityEngine; 
public class EnemyAI : MonoBehaviour 
{
    private Animator animator;
    public GameObject player;

    public GameObject GetPlayer()
    {
        return player;
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
    }
    
	private void Update()
	{
        // This lookup runs again every frame, and the next line needs a match to be found.
        player = GameObject.FindGameObjectWithTag("Player");
        animator.SetFloat("distance", Vector3.Distance(transform.position, player.transform.position));

        // With a scale x of 1 the direction becomes (-2, 0, 0), so the ray points left.
        Vector3 rayDirection = transform.localScale;
        rayDirection.x *= -2f; //flip sprite horizontally :)
        rayDirection.y = 0;
        rayDirection.z = 0;


        Vector3 rayStart = transform.position;
        rayStart.x += 0.08f*rayDirection.x; //starting location of the ray

        // Only the first collider the ray hits is reported, so anything in between blocks sight.
        RaycastHit2D hit = Physics2D.Raycast(rayStart, rayDirection,15f); //Physics2D.Raycast(start, direction, maxDistance)
        Debug.DrawRay(rayStart, rayDirection,Color.green);
        
         
        if (hit.transform != null && hit.transform.tag == "Player") //Tagging system 
		{
            animator.SetBool("isVisible", true);
		}
		else
		{
            animator.SetBool("isVisible", false);
		}
	}
}
