using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Falling state: restores the full collider, adds extra downward gravity, allows further jumps
    /// while any remain and signals landing on ground contact.
    /// </summary>
    public class CharacterStateFalling : StateMachineBehaviour
    {
        [SerializeField] private CharacterActionsData characterActions;

        // Components
        private CapsuleCollider collider;
        private Rigidbody rigidbody;

        // Controlling Variables
        private bool moveForward;
        private bool moveBack;
        private bool moveRight;
        private bool moveLeft;
        private bool grounded;
        private bool jump;
        private float airControl;
        private float jumpForce;
        private float fallMultiplier;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void
            OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Reset Player Capsule
            rigidbody = animator.GetComponentInParent<Rigidbody>();
            collider = animator.GetComponentInParent<CapsuleCollider>();
            // Undoes any crouch or jump collider change so the character lands with its normal
            // shape.
            characterActions.ResetCapsuleCollider(collider);

            // Reset Movement States
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
            // Cleared on entry so a jump must be pressed again to start another jump in mid-air.
            animator.SetBool(CharacterStateEnum.Jumping.ToString(), false);
        }

        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void
            OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            // Gravity runs before the jump check so a new jump's velocity set on entering Jump is
            // not reduced in the same frame.
            ApplyFallGravity();
            UsedForMultipleJumps(animator);
            Landing(animator);
            JumpAirControl();
        }
        // AirControl for  jump
        private void JumpAirControl()
        {
            if (moveForward)
            {
                // Air control acts over this frame's time as an impulse, so its effect depends on
                // the rigidbody mass but not on the frame rate.
                rigidbody.AddForce(rigidbody.transform.forward * airControl * Time.deltaTime, ForceMode.Impulse);
            }
            if (moveBack)
            {
                rigidbody.AddForce(-rigidbody.transform.forward * airControl * Time.deltaTime, ForceMode.Impulse);
            }
            if (moveLeft)
            {
                rigidbody.AddForce(-rigidbody.transform.right * airControl * Time.deltaTime, ForceMode.Impulse);
            }
            if (moveRight)
            {
                rigidbody.AddForce(rigidbody.transform.right * airControl * Time.deltaTime, ForceMode.Impulse);
            }
        }
        // Landing state
        private void Landing(Animator animator)
        {
            if (grounded)
            {
                animator.SetBool(CharacterStateEnum.Landing.ToString(), true);
            }
        }
        // Changes state to jump from falling if player has jump power remaining
        private void UsedForMultipleJumps(Animator animator)
        {
            // A held jump only re-triggers while CurrentJumps is above zero; Jump decrements it on
            // each entry.
            if (jump == true && characterActions.CurrentJumps > 0)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
            }
            // Release of jump button stops animator from jumping again unless grounded
            else if (jump == false)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), false);
            }
        }
        // Gets player going down faster than up for better jump mechanics
        private void ApplyFallGravity()
        {
            // Extra gravity applies only on the way down; with fallMultiplier 2 and gravity -9.81,
            // velocity gains a further -9.81 per second.
            if (rigidbody.velocity.y < 0)
            {
                rigidbody.velocity += Vector3.up * Physics.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
            }
        }
        // Assigning all the varaible components coming in from the CharacterActionsData ScriptableObject
        private void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            airControl = characterActions.JumpAirControl;
            fallMultiplier = characterActions.FallMultiplier;
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;

        }
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
    }
}
