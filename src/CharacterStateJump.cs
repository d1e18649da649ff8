using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Jump state: sets upward velocity and spends one jump on entry, then applies air control and
    /// variable height until the rigidbody starts descending.
    /// </summary>
    public class CharacterStateJump : StateMachineBehaviour
    {
        [SerializeField] private CharacterActionsData characterActions;

        // Components
        private CapsuleCollider collider;
        private Rigidbody rigidbody;

        // Controlling Varaibles
        private bool moveForward;
        private bool moveBack;
        private bool moveRight;
        private bool moveLeft;
        private bool grounded;
        private float lowJumpMultiplier;
        private float airControl;
        private float jumpForce;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void
            OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Jumping is the only place rigidbody is assigned; OnStateUpdate depends on that
            // assignment.
            JumpColliderAdjust(animator);
            Jumping(animator);
            // Prevents Movement animations from overriding the jump animation
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
        }
        // Launch the player upwards and use up one jump
        private void Jumping(Animator animator)
        {
            jumpForce = characterActions.JumpForce;
            rigidbody = animator.GetComponentInParent<Rigidbody>();
            // Replaces the whole velocity, so any horizontal speed and downward speed are
            // discarded at take-off.
            rigidbody.velocity = Vector3.up * jumpForce;
            // Remove jump remaining
            characterActions.CurrentJumps--;
        }
        // Move the collider with the character until falling
        private void JumpColliderAdjust(Animator animator)
        {
            collider = animator.GetComponentInParent<CapsuleCollider>();
            // Collider centre height is fixed at 1.2 on every jump and restored by
            // ResetCapsuleCollider in Falling or Idle.
            collider.center = new Vector3(collider.center.x, 1.2f, collider.center.z);
        }
        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void
            OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            VariableAssignment();
            JumpPressedHeight();
            grounded = false;
            JumpAirControll();
            FallingPlayer(animator);
        }
        // Animator entering falling state
        private void FallingPlayer(Animator animator)
        {
            // A falling check on velocity below zero means the Falling state starts right at the
            // jump's peak.
            if (rigidbody.velocity.y < 0)
            {
                animator.SetBool(CharacterStateEnum.Falling.ToString(), true);
            }
        }
        // Apply Forces to move player in Air
        private void JumpAirControll()
        {
            if (moveForward)
            {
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
        // Jump height controlled by both holding in button longer and the first jump before others
        private void JumpPressedHeight()
        {
            // Short-hop gravity only affects the first jump, where CurrentJumps equals MaxJumps
            // minus one after the decrement, and only while rising with the button released.
            if (characterActions.CurrentJumps == characterActions.MaxJumps - 1 && rigidbody.velocity.y > 0 && Input.GetButton("Jump") == false)
            {
                // With lowJumpMultiplier 3 and gravity -9.81, upward speed drops by an extra 19.62
                // per second.
                rigidbody.velocity += Vector3.up * Physics.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
            }
        }
        // Assigning all the varaible components coming in from the CharacterActionsData ScriptableObject
        private void VariableAssignment()
        {
            lowJumpMultiplier = characterActions.LowJumpMultiplier;
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            airControl = characterActions.JumpAirControl;
            grounded = characterActions.IsGrounded;
        }
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
    }
}
