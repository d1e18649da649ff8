using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Jump preparation state: waits for jump input while grounded before setting the Jumping flag.
    /// </summary>
    public class CharacterStateJumpPrep : StateMachineBehaviour
    {
        [SerializeField] private CharacterActionsData characterActions;

        // Controlling Varaibles
        private bool jump;
        private bool grounded;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void
            OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void
            OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            JumpEnterState(animator);
        }
        // When to trigger the jumping animation
        private void JumpEnterState(Animator animator)
        {
            // Reads IsGrounded directly from the shared data rather than the local copy; both hold
            // the same value this frame.
            if (jump && characterActions.IsGrounded)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
                // Setting Grounded true alongside Jumping matches what Idle does when starting a
                // jump.
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);
            }
        }
        // Assigning all the varaible components coming in from the CharacterActionsData ScriptableObject
        private void VariableAssignment()
        {
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;
        }
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
    }
}
