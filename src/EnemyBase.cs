/*
 * Animator state base that caches the animated object and its player.
 */
using UnityEngine;

public class EnemyBase : StateMachineBehaviour
{
    public GameObject NPC;
    public GameObject player;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        NPC = animator.gameObject;
        // Requires an EnemyAI component on the animator's object.
        player = NPC.GetComponent<EnemyAI>().GetPlayer();
    }
}
