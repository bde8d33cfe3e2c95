// Stand-in for Unity: UnityEngine.StateMachineBehaviour (the base of scripts attached to animator states; no
// state machine runs them here).
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        protected StateMachineBehaviour() { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
