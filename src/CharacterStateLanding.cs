using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Landing state: clears Falling, restores all jumps and hands over to a movement state from
    /// current input.
    /// </summary>
    public class CharacterStateLanding : StateMachineBehaviour
    {
        [SerializeField] private CharacterActionsData characterActions;

        // Components
        private Rigidbody rigidbody;

        // Controlling Varaibles
        private bool moveForward;
        private bool moveBack;
        private bool moveRight;
        private bool moveLeft;
        private bool grounded;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void
            OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool(CharacterStateEnum.Falling.ToString(), false);
            // Refilling jumps here is what lets the multiple-jump check in Falling succeed again
            // after the next take-off.
            characterActions.CurrentJumps = characterActions.MaxJumps;
        }
        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void
            OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Cleared each frame so the Landing flag set by Falling does not re-enter this state.
            animator.SetBool(CharacterStateEnum.Landing.ToString(), false);
            VariableAssignment();
            EnterMovementSate(animator);
        }
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        // Assigning all the varaible components coming in from the CharacterActionsData ScriptableObject
        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            grounded = characterActions.IsGrounded;
        }
        // Enter the correct movement state if vertical and/or horizontal axis' are pushed
        private void EnterMovementSate(Animator animator)
        {
            // Enter the correct movement state off landing
            if (moveForward)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
            }
            if (moveBack)
            {
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
            }
            if (moveRight)
            {
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), true);
            }
            if (moveLeft)
            {
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), true);
            }
            if (grounded)
            {
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);
            }
        }
    }
}
