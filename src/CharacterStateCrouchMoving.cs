/*
 * Moves the crouched player each frame and keeps the animator's bools in step with input from a
 * shared CharacterActionsData asset. OnStateEnter caches the player transform. Each OnStateUpdate
 * copies the input flags into fields, sets the crouch-idle bools, lets a ceiling force crouch on,
 * then runs the forward, back, right and left handlers in that order. While crouching, the
 * handlers translate the player and clear the other direction bools. When crouch is off, they
 * clear Crouching and set the pressed direction so the animator can move to a standing state.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateCrouchMoving : StateMachineBehaviour
    {
        /// <summary>
        /// Every per-frame read goes through this asset, so an unassigned reference makes
        /// VariableAssignment throw on the first update.
        /// </summary>
        [SerializeField] private CharacterActionsData characterActions;

        // Moving variables
        private Transform player;
        private bool moveForward;
        private bool moveBack;
        private bool moveRight;
        private bool moveLeft;
        /// <summary>
        /// Refreshed from the asset at the start of every update; CheckCeiling may then force it
        /// true for the rest of that frame only.
        /// </summary>
        private bool crouch;
        /// <summary>
        /// Units per second, scaled by Time.deltaTime; with a speed of 2 and a 0.02 s frame the
        /// player moves 0.04 units.
        /// </summary>
        private float crouchMoveSpeed;

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void
            OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The player is looked up by tag on every entry, so an object tagged "Player"
            // must exist or GetComponent throws on a null result.
            player = GameObject.FindWithTag("Player").GetComponent<Transform>();
        }

        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void
            OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Must run first, since every later step reads only the cached fields.
            VariableAssignment();
            // Stops running loop going to other stats when they are no longer true i.e elif's
            EnterCrouchState(animator);
            // Runs after EnterCrouchState, so a ceiling-forced crouch does not set Crouching this
            // frame but does let the direction handlers below move the player crouched.
            CheckCeiling();
            // Forward and back run before right and left. With two keys held, their diagonal
            // branches do the moving, and the side handlers match none of their own branches
            // because they require moveForward and moveBack to be false.
            CrouchMoveForward(animator);
            CrouchMoveBack(animator);
            CrouchMoveRight(animator);
            CrouchMoveLeft(animator);
        }

        // All crouch Move left controls
        private void CrouchMoveLeft(Animator animator)
        {
            // Holding forward or back as well skips this branch, leaving the diagonal to
            // CrouchMoveForward or CrouchMoveBack.
            if (moveLeft && crouch && moveForward == false && moveBack == false)
            {
                // Translate defaults to local space, so "left" follows the player's facing rather
                // than the world axes.
                player.transform.Translate(-Vector3.right * crouchMoveSpeed * Time.deltaTime);
                // MoveLeft itself is left untouched here; only the competing directions are
                // cleared.
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            }
            else if (moveLeft == false && crouch == false)                      // Input is false
            {
                // With neither left nor crouch held, both bools are dropped. A held forward or
                // back key is ignored here, so the forward and back handlers still decide their
                // own bools.
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveLeft && crouch == false && moveForward == false && moveBack == false)
            {
                // Crouch has been released while left is still held, so the animator is pointed at
                // the standing left-move state.
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
            }
        }
        // All crouch Move right controls
        private void CrouchMoveRight(Animator animator)
        {
            if (moveRight && crouch && moveForward == false && moveBack == false)
            {
                player.transform.Translate(Vector3.right * crouchMoveSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            else if (moveRight == false && crouch == false)
            {
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveRight && crouch == false && moveForward == false && moveBack == false)
            {
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
        }
        // All crouch move back controls
        private void CrouchMoveBack(Animator animator)
        {
            // A side key held as well leaves the crouched move to the diagonal branches below.
            if (moveBack && crouch && moveLeft == false && moveRight == false)
            {
                // Straight back only; back plus a side key falls through to the diagonal branches.
                player.transform.Translate(-Vector3.forward * crouchMoveSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            else if (moveBack == false && crouch == false)
            {
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveBack && crouch == false)
            {
                // Unlike the side handlers, this matches whether or not a side key is also held.
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveBack && moveLeft && crouch == true)
            {
                // Back plus left is shown with the MoveBack animation alone, so MoveLeft is
                // cleared.
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                // Rotating forward by 225° about Y gives roughly (-0.707, 0, -0.707), back-left at
                // unit length, so the diagonal speed equals the straight speed. Normalizing
                // Vector3.forward changes nothing, since it is already unit length.
                player.transform.Translate(
                        Quaternion.Euler(0, 225, 0)
                        * Vector3.forward.normalized * crouchMoveSpeed * Time.deltaTime);
            }
            else if (moveBack && moveRight && crouch == true)
            {
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                // 135° about Y turns forward into roughly (0.707, 0, -0.707), which is back-right.
                player.transform.Translate(
                        Quaternion.Euler(0, 135, 0)
                        * Vector3.forward.normalized * crouchMoveSpeed * Time.deltaTime);
            }
        }
        // All crouch move forward controls
        private void CrouchMoveForward(Animator animator)
        {
            // A side key held as well leaves the crouched move to the diagonal branches below.
            if (moveForward && crouch && moveLeft == false && moveRight == false)
            {
                // Straight forward only, in local space, at the same per-second speed as the other
                // directions.
                player.transform.Translate(Vector3.forward * crouchMoveSpeed * Time.deltaTime);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
            }
            else if (moveForward == false && crouch == false)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveForward && crouch == false)
            {
                // A released crouch with forward held hands control to the standing forward-move
                // state, with or without a side key.
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), false);
            }
            else if (moveForward && moveLeft && crouch == true)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                // 315° about Y gives roughly (-0.707, 0, 0.707), which is forward-left.
                player.transform.Translate(
                        Quaternion.Euler(0, 315, 0)
                        * Vector3.forward.normalized * crouchMoveSpeed * Time.deltaTime);
            }
            else if (moveForward && moveRight && crouch == true)
            {
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);
                // 45° about Y gives roughly (0.707, 0, 0.707), which is forward-right.
                player.transform.Translate(
                        Quaternion.Euler(0, 45, 0)
                        * Vector3.forward.normalized * crouchMoveSpeed * Time.deltaTime);
            }

        }
        // If Character is under an obstruction s/he cannot stand up
        private void CheckCeiling()
        {
            // Only the local copy changes; the asset's Crouch flag keeps its value, and
            // VariableAssignment overwrites the local field again next frame.
            if (characterActions.IsCeiling)
            {
                crouch = true;
            }
        }
        // When the animator enters this state, these are the things that need to be set
        private void EnterCrouchState(Animator animator)
        {
            // Crouch held with no direction key: the animator is returned to crouch idle, and
            // every direction bool is cleared.
            if (!moveForward && !moveBack && !moveRight && !moveLeft && crouch)
            {
                animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);
                animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveBack.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveRight.ToString(), false);
                animator.SetBool(CharacterStateEnum.MoveLeft.ToString(), false);

            }
        }
        // Assigning all the varaible components coming in from the CharacterActionsData ScriptableObject
        private void VariableAssignment()
        {
            // Reading every frame lets input and speed changes in the asset take effect at once,
            // with no separate sync step.
            moveForward = characterActions.MoveForward;
            moveBack = characterActions.MoveBack;
            moveRight = characterActions.MoveRight;
            moveLeft = characterActions.MoveLeft;
            crouch = characterActions.Crouch;
            crouchMoveSpeed = characterActions.CrouchMoveSpeed;
        }
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
    }
}
