/*
 * Animator state callbacks that log when the enemy enters and leaves its standing state. The
 * per-frame update does nothing.
 */
using UnityEngine;

public class Stand : EnemyBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm starting to stand");
    }
 
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
 
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("I'm no longer standing");
    }
}
