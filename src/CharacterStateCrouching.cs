using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Stationary crouch: shrinks the collider on entry and leaves for idle or a crouch-move state
    /// from shared input.
    /// </summary>
    public class CharacterStateCrouching : StateMachineBehaviour
    {
        [SerializeField] private CharacterActionsData characterActions;

        // Collider
        private CapsuleCollider collider;

        // Movement varaibles
        private bool moveForward;
        private bool moveBack;
        private bool moveRight;
        private bool moveLeft;
        private bool crouch;

        // Other varaibles (Mainly used in Project Asteroid for height adjustment)
        private bool isCeiling;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void
            OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            collider = animator.GetComponentInParent<CapsuleCollider>();
            // Collider shrinking is delegated to the shared data object, and the collider must sit
            // on the animator's object or a parent.
            characterActions.ShrinkCapsuleCollider(collider);
        }

        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void
            OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            // Runs before VariableAssignment on the next frame, so a forced crouch shows up in the
            // local copy one frame later; isCeiling still blocks ReturnIdle this frame.
            CeilingCheck();
            ReturnIdle(animator);
            CrouchMoveStateEnter(animator);
        }

        // Verify animator has entered the correct direction move state
        private void CrouchMoveStateEnter(Animator animator)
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
        // ReturnIdle when not in an obstructed area or not holding down Crouch
        private void ReturnIdle(Animator animator)
        {
            // Standing up needs both crouch released and no ceiling overhead.
            if (!crouch && !isCeiling)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false); //Return to Idle
            }
        }
        // If Character is under an obstruction s/he cannot stand up
        private void CeilingCheck()
        {
            if (characterActions.IsCeiling)
            {
                // Writes into the shared data object, so every other state reading Crouch also
                // sees it held while under a ceiling.
                characterActions.Crouch = true;
            }
        }
        // Assigning all the varaible components coming in from the CharacterActionsData ScriptableObject
        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            crouch = characterActions.Crouch;
            isCeiling = characterActions.IsCeiling;
        }
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
