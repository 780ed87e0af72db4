using UnityEngine;

/// <summary>
/// Mirrors being in this animator state into the isChasing bool, set on entry and cleared on exit.
/// It derives from StateMachineBehaviour directly, so it has no NPC or player fields.
/// </summary>
public class Chase : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm starting to chase");
        // Set on entry so transitions and other scripts can read that this state is active.
        animator.SetBool("isChasing", true);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm no longer chasing");
        // Cleared on exit so the bool reads true only while this state is active.
        animator.SetBool("isChasing", false);
    }
}
