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
        player = GameObject.FindGameObjectWithTag("Player");
        animator.SetFloat("distance", Vector3.Distance(transform.position, player.transform.position));

        Vector3 vector = new Vector3(1, 0, 0);
        // Facing comes from scale x: scale 1 gives direction (-2,0,0), pointing left; Raycast uses
        // only its direction.
        vector = transform.localScale;
        vector.x *= -2f; //flip sprite horizontally :)
        vector.y = 0;
        vector.z = 0;


        Vector3 vector2 = new Vector3(0, 0, 0);
        vector2 = transform.position;
        // With scale 1 the start moves 0.16 units left.
        vector2.x += 0.08f*vector.x; //starting location of the ray

        RaycastHit2D hit = Physics2D.Raycast(vector2, vector,15f); //Physics2D.Raycast(start, direction, maxDistance)
        Debug.DrawRay(vector2, vector,Color.green);
        
         
        // Only the first collider hit counts, so anything nearer blocks sight.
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
