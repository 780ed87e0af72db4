/*
 * Drives an enemy's Animator from the player's position. Start picks the guard or other variant
 * from enemyType, and each frame Update finds the Player-tagged object, sends its distance to the
 * "distance" parameter and mirrors the sprite to face it.
 */
using UnityEngine;

public class IntelligentEnemy : MonoBehaviour
{
    GameObject player;
    Animator animator;
    public bool enemyType;
    float distance;
    bool isDistanceChecked;

    Vector3 playerDirection;
    int currentDirection;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // enemyType false selects the guard variant. The parameter is written in both branches, so
        // the Animator holds whatever this component chose.
        if (!enemyType)
        {
            animator.SetBool("isEnemyTypeGuard", true);
        }
        else
        {
            animator.SetBool("isEnemyTypeGuard", false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        distance = Vector3.Distance(player.transform.position, transform.position);
        animator.SetFloat("distance", distance);

        playerDirection = player.transform.position - transform.position;
        currentDirection = playerDirection.x > 0 ? 1 : -1;

        Flip();
    }

    void Flip()
    {
        // Flips only when the facing sign and the player's side disagree. A player exactly level
        // in x (playerDirection.x 0) leaves the scale as it is.
        if ((playerDirection.x > 0 && transform.localScale.x < 0) || (playerDirection.x < 0 && transform.localScale.x > 0))
        {
            Vector3 charScale = transform.localScale;
            charScale.x *= -1;
            transform.localScale = charScale;
        }
    }
}
