using UnityEngine;

/// <summary>
/// Mirrors being in this animator state into the isPatroling bool, set on entry and cleared on
/// exit.
/// </summary>
public class Patrol : EnemyBase
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm starting to patrol");
        // Set on entry so transitions and other scripts can read that patrolling is active.
        animator.SetBool("isPatroling", true);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm not patroling anymore");
        // Cleared on exit so the bool reads true only while this state is active.
        animator.SetBool("isPatroling", false);
    }
}
