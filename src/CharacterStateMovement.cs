/*
 * Each update of its animator state, this behaviour copies input flags from a CharacterActionsData
 * asset, moves the object tagged Player, and writes matching animator bools. OnStateEnter caches
 * the player transform and the capsule collider. OnStateUpdate then runs the same fixed sequence
 * every frame: snapshot the flags, translate and clear direction bools, set crouch and dodge
 * bools, set jump, and finally clear Grounded when not grounded. The bool fields hold that
 * per-frame snapshot, so every later step reads the same values within one update.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateMovement : StateMachineBehaviour
    {
        /// <summary>
        /// Shared asset that supplies the direction, jump, crouch and dodge flags, the move speed
        /// and the grounded state.
        /// </summary>
        [SerializeField]CharacterActionsData characterActions;
        [SerializeField]CharacterAbilities abilities;
        CapsuleCollider collider;
        Transform player;

        /// <summary>
        /// These are overwritten by VariableAssignment at the start of every update; the other
        /// steps read only these copies.
        /// </summary>
        bool moveForward;
        bool moveBack;
        bool moveRight;
        bool moveLeft;
        bool crouch;
        bool grounded;
        bool jump;
        bool slideUnlocked;
        bool dodge;
        float movementSpeed;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Looks up the first object tagged Player on every entry, so movement goes to that
            // transform rather than to the animator's own object.
            player = GameObject.FindWithTag("Player").GetComponent<Transform>();
            collider = animator.GetComponentInParent<CapsuleCollider>();
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // This must run first, because the later steps never read characterActions directly.
            VariableAssignment();
            DirectionMovement(animator);
            MovementAbilities(animator);
            MovmentJumping(animator);
            GroundedFalseSet(animator);
        }
        /// <summary>
        /// This only ever clears the bool. MovmentJumping sets Grounded true only when grounded is
        /// true, so this later step never undoes that write.
        /// </summary>
        void GroundedFalseSet(Animator animator)
        {
            if (!grounded)
            {
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), false);
            }
        }
        void VariableAssignment()
        {
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            movementSpeed = characterActions.MoveSpeed;
            jump = characterActions.Jump;
            grounded = characterActions.IsGrounded;
            crouch = characterActions.Crouch;
            slideUnlocked = abilities.SlideUnlocked;
            dodge = characterActions.Dodge;
        }
        /// <summary>
        /// With no direction held, all four bools are cleared and the method returns. The
        /// single-direction blocks below move the player and clear the other three bools, but they
        /// never set their own bool to true.
        /// </summary>
        void DirectionMovement(Animator animator)
        {
            if (!moveForward && !moveBack && !moveRight && !moveLeft)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                return;
            }
            // Requiring no sideways key leaves diagonals to the combined blocks below. Forward and
            // back held together pass both this check and the next one, so the two translations
            // cancel out.
            if (moveForward && !moveLeft && !moveRight)
            {
                player.transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            if (moveBack && !moveLeft && !moveRight)
            {
                player.transform.Translate(Vector3.back * movementSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            if (moveRight && !moveForward && !moveBack)
            {
                player.transform.Translate(Vector3.right * movementSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            if (moveLeft && !moveForward && !moveBack)
            {
                player.transform.Translate(Vector3.left * movementSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            }
            // Rotating forward by 315° about Y gives (-0.707, 0, 0.707), a unit vector to
            // forward-left, so diagonal speed equals straight speed. Translate uses local space.
            // Diagonals show the forward animation with the sideways bools cleared. If both left
            // and right are held with forward, both diagonal blocks run and add up to about 1.41
            // times the speed straight ahead.
            if (moveForward && moveLeft)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                player.transform.Translate(Quaternion.Euler(0, 315, 0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
            }
            if (moveForward && moveRight)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                // 45° gives (0.707, 0, 0.707), forward-right.
                player.transform.Translate(Quaternion.Euler(0, 45, 0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
            }
            if (moveBack && moveLeft)
            {
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                // 225° gives (-0.707, 0, -0.707), back-left, with the back animation bool set.
                player.transform.Translate(Quaternion.Euler(0, 225, 0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
            }
            if (moveBack && moveRight)
            {
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                // 135° gives (0.707, 0, -0.707), back-right.
                player.transform.Translate(Quaternion.Euler(0, 135, 0) * Vector3.forward.normalized * movementSpeed * Time.deltaTime);
            }
        }
        void MovmentJumping(Animator animator)
        {
            // A jump here needs at least one direction held while grounded. A standing jump with
            // no direction does not set Jumping in this method.
            if ((moveForward && grounded && jump) ||
            (moveLeft && grounded && jump) || (moveRight && grounded && jump) || moveBack && grounded && jump)
            {
                animator.SetBool(CharacterStateEnum.Jumping.ToString(), true);
                animator.SetBool(CharacterStateEnum.Grounded.ToString(), true);
            }
        }
        void MovementAbilities(Animator animator)
        {
            // The slide needs forward, crouch and the unlocked ability, and excludes only left, so
            // forward-right can also start it. MoveForward is left untouched here.
            if (moveForward && crouch && slideUnlocked && !moveLeft)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            // The four dodge checks together mean any direction held with dodge. Nothing in this
            // class sets Dodge or Crouching back to false.
            if (moveForward && dodge) {
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }
            if (moveBack && dodge) {
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }
            if (moveLeft && dodge) {
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }
            if (moveRight && dodge) {
                animator.SetBool(CharacterStateEnum.Dodge.ToString(), true);
            }
        }
        /// <summary>
        /// Nothing is reset on exit; cached references and flags stay as they are until the next
        /// entry and update.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){}
    }
}
