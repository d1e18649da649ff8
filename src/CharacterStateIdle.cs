using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Idle state: restores the collider, clears every action flag on entry and moves to movement,
    /// crouch or jump states from shared input.
    /// </summary>
    public class CharacterStateIdle : StateMachineBehaviour
    {
        [SerializeField] private CharacterActionsData characterActions;

        // Collider control
        private CapsuleCollider collider;

        // Movement Variables
        private bool moveForward;
        private bool moveBack;
        private bool moveRight;
        private bool moveLeft;

        // Movement abilities variables
        private bool jump;
        private bool grounded;
        private bool crouch;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void
            OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Reset collider
            collider = animator.GetComponentInParent<CapsuleCollider>();
            // Restoring the collider here undoes the shrink applied on entering Crouching.
            characterActions.ResetCapsuleCollider(collider);

            // Reset Movement States
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            animator.SetBool(CharacterStateEnum.Jumping.ToString(), false);
            animator.SetBool(CharacterStateEnum.Landing.ToString(), false);
            animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            // All flags are cleared so none left over from the previous state immediately leave
            // idle again.
            animator.SetBool(CharacterStateEnum.Dodge.ToString(), false);
        }

        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void
            OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            EnterMovementSate(animator);
            MovementAbilities(animator);
        }
        // Assigning all components coming in from the CharacterActionsData ScriptableObject
        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;
            crouch = characterActions.Crouch;
        }
        // Sets animator to correct movement state from idle
        private void EnterMovementSate(Animator animator)
        {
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
        }
        // Jump ability needs grounded to be true to set proper jump animation
        private void MovementAbilities(Animator animator)
        {
            if (crouch)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);
            }
            // Jumping needs ground contact, so a jump pressed in mid-air does nothing from idle.
            if (jump && grounded)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
                // Grounded is only ever set true in these states, never cleared here.
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);
            }
        }
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
    }
}
