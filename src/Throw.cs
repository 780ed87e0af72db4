/*
 * Animator state callbacks that set the "isThrowing" parameter on entry and clear it on exit. The
 * parameter therefore follows whether this state is active.
 */
using UnityEngine;

public class Throw : EnemyBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm starting to throw");
        animator.SetBool("isThrowing", true);
    }
 
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
 
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm not throwing anymore");
        animator.SetBool("isThrowing", false);
    }
}
