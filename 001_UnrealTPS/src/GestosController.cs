/*
 * Clears both gesture bool parameters on the Animator whenever a state using this behaviour is
 * exited.
 */
using UnityEngine;

public class GestosController : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(GestosID.Beso_ID, false);
        animator.SetBool(GestosID.Giñolengua_ID, false);
    }
}
