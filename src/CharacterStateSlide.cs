/*
 * Runs the slide state. On entry it shrinks the capsule collider through CharacterActionsData,
 * caches the Rigidbody, and copies the timer and force from CharacterAbilities. Each update pushes
 * the body along its forward axis while the timer stays positive, and the animator bools are
 * rewritten on every update.
 */
using UnityEngine;

namespace ProjectAsteroid
{
    public class CharacterStateSlide : StateMachineBehaviour
    {
        [SerializeField] CharacterActionsData characterActions;
        [SerializeField]CharacterAbilities characterAbilities;
        CapsuleCollider collider;
        Rigidbody rigidbody;
        float sliderActionTimer;
        float slideForce;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SlidingColliderAdjust(animator);
            rigidbody = animator.GetComponentInParent<Rigidbody>();
            // Copying on every entry restarts each slide with the configured timer and force.
            VariableAssignment();
        }
        void SlidingColliderAdjust(Animator animator)
        {
            collider = animator.GetComponentInParent<CapsuleCollider>();
            characterActions.ShrinkCapsuleCollider(collider);
        }
        void VariableAssignment()
        {
            sliderActionTimer = characterAbilities.SliderActionTimer;
            slideForce = characterAbilities.SlideForce;
        }
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SlidingAbility(animator);

        }
        void SlidingAbility(Animator animator)
        {
            // Example: with a 0.5 s timer at 60 frames per second (deltaTime ≈ 0.0167), the push
            // runs for about 30 updates. After that, only the bool writes below continue.
            if (sliderActionTimer > 0)
            {
                // The force acts over this frame's time as an impulse, so the total push follows
                // the timer length and not the frame rate.
                rigidbody.AddForce(rigidbody.transform.forward * slideForce * Time.deltaTime, ForceMode.Impulse);
                sliderActionTimer -= Time.deltaTime;
            }
            // These bools are rewritten every update, not only on entry, so MoveForward stays
            // false for as long as the slide state runs.
            animator.SetBool(CharacterStateEnum.MoveForward.ToString(), false);
            animator.SetBool(CharacterStateEnum.Crouching.ToString(), true);
        }
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Reloads the timer so the next slide starts full; OnStateEnter also reads it again.
            sliderActionTimer = characterAbilities.SliderActionTimer;
        }
    }
}
