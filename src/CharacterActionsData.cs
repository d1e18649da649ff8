using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Shared data asset: the input flags every state reads, the movement tunables and the jump
    /// count, and the collider shapes for standing and crouching.
    /// </summary>
    public class CharacterActionsData : ScriptableObject
    {
        // Input flags
        public bool MoveForward;
        public bool MoveBack;
        public bool MoveRight;
        public bool MoveLeft;
        public bool Crouch;
        public bool Jump;
        public bool Dodge;
        public bool IsGrounded;
        public bool IsCeiling;

        // Movement tunables
        public float MoveSpeed = 4f;
        public float CrouchMoveSpeed = 2f;
        public float JumpForce = 6f;
        public float JumpAirControl = 5f;
        public float FallMultiplier = 2f;
        public float LowJumpMultiplier = 3f;

        // Jumps: Jump spends one, Landing refills them; more than one allows jumps in mid-air.
        public int MaxJumps = 2;
        public int CurrentJumps = 2;

        // Collider shapes
        public float StandingHeight = 2f;
        public float StandingCenterHeight = 1f;
        public float CrouchHeight = 1f;
        public float CrouchCenterHeight = 0.5f;

        public void ShrinkCapsuleCollider(CapsuleCollider collider)
        {
            collider.height = CrouchHeight;
            collider.center = new Vector3(collider.center.x, CrouchCenterHeight, collider.center.z);
        }

        public void ResetCapsuleCollider(CapsuleCollider collider)
        {
            collider.height = StandingHeight;
            collider.center = new Vector3(collider.center.x, StandingCenterHeight, collider.center.z);
        }
    }
}
