/*
 * Runs each character state through PlayerHost and checks what it leaves behind. A test holds
 * flags, sometimes presets animator parameters, the collider, the velocity or the jump count, runs
 * the state for some frames, then compares the true parameters, position, velocity and collider.
 * Expected numbers follow the host's 0.02 s step: gravity is added only when IsGrounded is not
 * held, then position moves by velocity times the frame time.
 */
using ProjectAsteroid.Example;
using UnityEngine;
using Xunit;

// The engine stand-in's statics (frame time, held buttons, tagged objects) are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectAsteroid.Tests
{
    // Each test builds a fresh player through the example's host, holds the flags, runs one state.
    public abstract class StateTest
    {
        /// <summary>
        /// Velocity change from one frame of gravity: -9.81 * 0.02 = -0.1962.
        /// </summary>
        protected const float Gravity = -9.81f * PlayerHost.FrameTime;

        /// <summary>
        /// Asserting each Hold makes a misspelt flag fail the test instead of holding nothing.
        /// </summary>
        protected static PlayerHost Host(params string[] flags)
        {
            var host = new PlayerHost();
            foreach (string flag in flags)
            {
                Assert.True(host.Hold(flag));
            }
            return host;
        }

        protected static void Near(float x, float y, float z, Vector3 actual)
        {
            Assert.Equal(x, actual.x, 3);
            Assert.Equal(y, actual.y, 3);
            Assert.Equal(z, actual.z, 3);
        }
    }

    public class IdleAndJumpPrepTests : StateTest
    {
        [Fact]
        public void IdleRestoresColliderClearsFlagsThenSetsThemFromInput()
        {
            using PlayerHost host = Host("MoveForward", "Crouch", "Jump", "IsGrounded");
            host.Actions.ShrinkCapsuleCollider(host.Collider);
            host.Animator.SetBool("Dodge", true);
            host.Animator.SetBool("Landing", true);
            // The collider starts shrunk to height 1 and centre 0.5; the expected result is the
            // standing height 2 and centre 1, with the preset Dodge and Landing cleared.
            host.Run(host.CreateState("Idle"), 1);
            // TrueParameters lists names in CharacterStateEnum's order, not the order they were
            // set.
            Assert.Equal(new[] { "Grounded", "MoveForward", "Jumping", "Crouching" }, host.TrueParameters());
            Assert.Equal(2f, host.Collider.height);
            Near(0, 1, 0, host.Collider.center);
        }

        [Fact]
        public void JumpPrepJumpsOnTheGround()
        {
            using PlayerHost host = Host("Jump", "IsGrounded");
            host.Run(host.CreateState("JumpPrep"), 1);
            Assert.Equal(new[] { "Grounded", "Jumping" }, host.TrueParameters());
        }

        [Theory]
        [InlineData("Idle")]
        [InlineData("JumpPrep")]
        public void JumpWithoutGroundSetsNoJumping(string state)
        {
            using PlayerHost host = Host("Jump");
            // Without IsGrounded held, a held Jump is expected to leave no parameter true at all.
            host.Run(host.CreateState(state), 1);
            Assert.Empty(host.TrueParameters());
        }
    }

    public class MovementTests : StateTest
    {
        [Fact]
        public void MovesAtMoveSpeedAndJumpsAndDodgesOnTheGround()
        {
            using PlayerHost host = Host("MoveForward", "Jump", "Dodge", "IsGrounded");
            // 25 frames of 0.02 s is 0.5 s; at MoveSpeed 4 that is 2 along z, and IsGrounded keeps
            // gravity off, so y stays 0.
            host.Run(host.CreateState("Movement"), 25);
            Near(0, 0, 2, host.Player.transform.position);
            Assert.Equal(new[] { "Grounded", "Jumping", "Dodge" }, host.TrueParameters());
        }

        [Fact]
        public void DiagonalIsAsLongAsAStraightMove()
        {
            using PlayerHost host = Host("MoveForward", "MoveLeft", "IsGrounded");
            // Both directions at once are expected to keep length 2: 2 / sqrt(2) = 1.414 on each
            // axis, negative on x for left.
            host.Run(host.CreateState("Movement"), 25);
            Near(-1.414f, 0, 1.414f, host.Player.transform.position);
            Assert.Equal(new[] { "MoveForward" }, host.TrueParameters());
        }

        [Fact]
        public void NoInputClearsDirectionsAndTheAirClearsGrounded()
        {
            using PlayerHost host = Host();
            host.Animator.SetBool("MoveLeft", true);
            host.Animator.SetBool("Grounded", true);
            // No flags are held, so the player is not grounded; the preset MoveLeft and Grounded
            // are expected to be cleared after one frame.
            host.Run(host.CreateState("Movement"), 1);
            Assert.Empty(host.TrueParameters());
        }

        /// <summary>
        /// Crouching is read as the sign of a slide: it turns on only with SlideUnlocked held and
        /// MoveLeft not held.
        /// </summary>
        [Theory]
        [InlineData(true, "MoveForward", "Crouch", "SlideUnlocked", "MoveRight")]
        [InlineData(false, "MoveForward", "Crouch")]
        [InlineData(false, "MoveForward", "Crouch", "SlideUnlocked", "MoveLeft")]
        public void SlideStartsOnlyWhenUnlockedAndLeftIsNotHeld(bool slides, params string[] flags)
        {
            using PlayerHost host = Host(flags);
            host.Run(host.CreateState("Movement"), 1);
            Assert.Equal(slides, host.Animator.GetBool("Crouching"));
        }
    }

    public class SlideTests : StateTest
    {
        [Fact]
        public void ShrinksColliderAndPushesForwardWhileCrouching()
        {
            using PlayerHost host = Host("IsGrounded");
            host.Animator.SetBool("MoveForward", true);
            // 10 frames is 0.2 s, inside the 0.5 s timer, so the push is expected to reach 16 *
            // 0.02 * 10 = 3.2 along z.
            host.Run(host.CreateState("Slide"), 10);
            Near(0, 0, host.Abilities.SlideForce * PlayerHost.FrameTime * 10, host.Rigidbody.velocity);
            Assert.Equal(new[] { "Crouching" }, host.TrueParameters());
            Assert.Equal(1f, host.Collider.height);
        }

        [Fact]
        public void PushStopsWhenTheTimerRunsOut()
        {
            using PlayerHost host = Host("IsGrounded");
            // 60 frames is 1.2 s, well past the timer, so the push should stop at 16 * 0.5 = 8.
            host.Run(host.CreateState("Slide"), 60);
            float fullPush = host.Abilities.SlideForce * host.Abilities.SliderActionTimer;
            Assert.InRange(host.Rigidbody.velocity.z, fullPush - 0.1f, fullPush + 0.1f);
        }

        [Fact]
        public void PushDoesNotGrowWithTheFrameRate()
        {
            using PlayerHost host = Host("IsGrounded");
            // Half the frame time over twice the frames covers the same 1.2 s, so the total push
            // should stay near 8.
            host.Run(host.CreateState("Slide"), 120, PlayerHost.FrameTime / 2);
            // Within one frame's push of the full push, as the timer may run out mid-frame.
            float fullPush = host.Abilities.SlideForce * host.Abilities.SliderActionTimer;
            Assert.InRange(host.Rigidbody.velocity.z, fullPush - 0.2f, fullPush + 0.2f);
        }
    }

    public class CrouchTests : StateTest
    {
        [Fact]
        public void CrouchingShrinksColliderAndStandsUpWhenReleased()
        {
            using PlayerHost host = Host("MoveRight");
            host.Animator.SetBool("Crouching", true);
            // Crouch is not held, so the crouch is released: only MoveRight should stay true, yet
            // the collider is expected at the crouched shape after the frame.
            host.Run(host.CreateState("Crouching"), 1);
            Assert.Equal(new[] { "MoveRight" }, host.TrueParameters());
            Assert.Equal(1f, host.Collider.height);
            Near(0, 0.5f, 0, host.Collider.center);
        }

        [Fact]
        public void UnderACeilingTheCrouchIsKeptAndForcedOn()
        {
            using PlayerHost host = Host("IsCeiling");
            host.Animator.SetBool("Crouching", true);
            // With IsCeiling held and Crouch not held, the state is expected to keep Crouching and
            // set the Crouch flag itself.
            host.Run(host.CreateState("Crouching"), 1);
            Assert.Equal(new[] { "Crouching" }, host.TrueParameters());
            Assert.True(host.Actions.Crouch);
        }

        [Fact]
        public void CrouchMovingMovesAtCrouchSpeedAndKeepsTheCrouchUnderACeiling()
        {
            using PlayerHost host = Host("MoveForward", "IsCeiling", "IsGrounded");
            host.Animator.SetBool("Crouching", true);
            // 25 frames at CrouchMoveSpeed 2 is 0.5 s * 2 = 1 along z.
            host.Run(host.CreateState("CrouchMoving"), 25);
            Near(0, 0, 1, host.Player.transform.position);
            Assert.Equal(new[] { "Crouching" }, host.TrueParameters());
        }

        /// <summary>
        /// A crouched diagonal of length 1 gives 1 / sqrt(2) = 0.707 per axis; back and right give
        /// positive x and negative z.
        /// </summary>
        [Theory]
        [InlineData("MoveForward", "MoveLeft", -0.707f, 0.707f)]
        [InlineData("MoveBack", "MoveRight", 0.707f, -0.707f)]
        public void CrouchedDiagonalIsAsLongAsAStraightMove(string straight, string side, float x, float z)
        {
            using PlayerHost host = Host("Crouch", straight, side, "IsGrounded");
            host.Run(host.CreateState("CrouchMoving"), 25);
            Near(x, 0, z, host.Player.transform.position);
            Assert.Equal(new[] { straight }, host.TrueParameters());
        }

        [Fact]
        public void CrouchReleasedHandsTheDirectionOn()
        {
            using PlayerHost host = Host("MoveLeft");
            host.Animator.SetBool("Crouching", true);
            host.Run(host.CreateState("CrouchMoving"), 1);
            Assert.Equal(new[] { "MoveLeft" }, host.TrueParameters());
            // With the crouch released, the direction is handed on without moving the player in
            // that frame, so x stays exactly 0.
            Assert.Equal(0f, host.Player.transform.position.x);
        }

        [Fact]
        public void NoDirectionReturnsToCrouching()
        {
            using PlayerHost host = Host("Crouch");
            host.Animator.SetBool("MoveBack", true);
            // Crouch is held but no direction is: the preset MoveBack is expected cleared and
            // Crouching set.
            host.Run(host.CreateState("CrouchMoving"), 1);
            Assert.Equal(new[] { "Crouching" }, host.TrueParameters());
        }
    }

    public class JumpTests : StateTest
    {
        [Fact]
        public void JumpSpendsAJumpRaisesTheColliderAndFallsAfterThePeak()
        {
            using PlayerHost host = Host("Jump", "MoveForward");
            host.Animator.SetBool("MoveForward", true);
            // No IsGrounded, so the host adds gravity on each of 40 frames: y velocity 6 - 40 *
            // 0.1962 = -1.848, past the peak, hence Falling; z reaches 5 * 0.02 * 40 = 4, and one
            // of the two jumps is spent.
            host.Run(host.CreateState("Jump"), 40);
            Assert.Equal(new[] { "Falling" }, host.TrueParameters());
            Assert.Equal(1, host.Actions.CurrentJumps);
            Near(0, 1.2f, 0, host.Collider.center);
            Near(0, host.Actions.JumpForce + Gravity * 40, host.Actions.JumpAirControl * PlayerHost.FrameTime * 40,
                host.Rigidbody.velocity);
        }

        [Theory]
        [InlineData(2, true)]
        [InlineData(1, false)]
        public void ShortHopOnlyOnTheFirstJumpWithTheButtonReleased(int jumpsBefore, bool shortHop)
        {
            using PlayerHost host = Host();
            // No flags are held, so the Jump button is released. With 2 jumps left, the expected y
            // velocity loses two extra frames of gravity, 6 - 3 * 0.1962 = 5.411; with 1 left,
            // only the host's one, 5.804.
            host.Actions.CurrentJumps = jumpsBefore;
            host.Run(host.CreateState("Jump"), 1);
            Assert.Equal(host.Actions.JumpForce + Gravity + (shortHop ? Gravity * 2 : 0), host.Rigidbody.velocity.y, 3);
            Assert.Empty(host.TrueParameters());
        }
    }

    public class FallingAndLandingTests : StateTest
    {
        [Fact]
        public void FallingRestoresColliderAddsFallGravityAndLands()
        {
            using PlayerHost host = Host("MoveForward", "IsGrounded");
            host.Collider.center = new Vector3(0, 1.2f, 0);
            host.Rigidbody.velocity = new Vector3(0, -1, 0);
            host.Animator.SetBool("Jumping", true);
            host.Animator.SetBool("MoveForward", true);
            // IsGrounded stops the host's gravity, so the extra Gravity in the expected y must
            // come from the state itself; z gets 5 * 0.02 = 0.1 of air control, and the raised
            // centre 1.2 returns to 1.
            host.Run(host.CreateState("Falling"), 1);
            Assert.Equal(new[] { "Landing" }, host.TrueParameters());
            Near(0, 1, 0, host.Collider.center);
            Near(0, -1 + Gravity, host.Actions.JumpAirControl * PlayerHost.FrameTime, host.Rigidbody.velocity);
        }

        [Fact]
        public void NoFallGravityWhileRising()
        {
            using PlayerHost host = Host("IsGrounded");
            host.Rigidbody.velocity = new Vector3(0, 1, 0);
            host.Run(host.CreateState("Falling"), 1);
            Near(0, 1, 0, host.Rigidbody.velocity);
        }

        [Fact]
        public void MidAirJumpOnlyWhileJumpsRemainAndClearedOnRelease()
        {
            using PlayerHost host = Host("Jump");
            StateMachineBehaviour falling = host.CreateState("Falling");
            // Run has already called OnStateExit, and the later updates go straight to the same
            // instance. Setting Actions.Jump false leaves Jump in Input.heldButtons, so only the
            // flag is released.
            host.Run(falling, 1);
            Assert.True(host.Animator.GetBool("Jumping"));
            host.Actions.Jump = false;
            falling.OnStateUpdate(host.Animator, new AnimatorStateInfo(), 0);
            Assert.False(host.Animator.GetBool("Jumping"));
            host.Actions.Jump = true;
            host.Actions.CurrentJumps = 0;
            falling.OnStateUpdate(host.Animator, new AnimatorStateInfo(), 0);
            Assert.False(host.Animator.GetBool("Jumping"));
        }

        [Fact]
        public void LandingRefillsJumpsAndHandsOnTheInput()
        {
            using PlayerHost host = Host("MoveBack", "IsGrounded");
            host.Actions.CurrentJumps = 0;
            host.Animator.SetBool("Falling", true);
            host.Animator.SetBool("Landing", true);
            // Jumps refill from 0 to MaxJumps 2, and the preset Falling and Landing are expected
            // to be cleared.
            host.Run(host.CreateState("Landing"), 1);
            Assert.Equal(new[] { "Grounded", "MoveBack" }, host.TrueParameters());
            Assert.Equal(2, host.Actions.CurrentJumps);
        }
    }
}
