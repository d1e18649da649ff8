using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ProjectAsteroid.Example
{
    /// <summary>
    /// Plays the engine's part for one state: builds the player as the scene does, hands the data
    /// assets into the state's serialized fields as the inspector does, and runs it as the Animator
    /// does, with a plain physics step after each frame.
    /// </summary>
    public class PlayerHost : IDisposable
    {
        public const float FrameTime = 0.02f;

        public readonly GameObject Player = new GameObject { tag = "Player" };
        public readonly Rigidbody Rigidbody;
        public readonly CapsuleCollider Collider;
        public readonly Animator Animator;
        public readonly CharacterActionsData Actions = new CharacterActionsData();
        public readonly CharacterAbilities Abilities = new CharacterAbilities();

        public PlayerHost()
        {
            Rigidbody = Player.AddComponent<Rigidbody>();
            Collider = Player.AddComponent<CapsuleCollider>();
            Actions.ResetCapsuleCollider(Collider);
            Animator = Player.AddComponent<Animator>();
        }

        // The state class CharacterState<name> with the assets handed in, or null for no such state.
        public StateMachineBehaviour CreateState(string name)
        {
            Type type = typeof(CharacterStateEnum).Assembly.GetType("ProjectAsteroid.CharacterState" + name);
            if (type == null || !type.IsSubclassOf(typeof(StateMachineBehaviour)))
            {
                return null;
            }
            var state = (StateMachineBehaviour)Activator.CreateInstance(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(CharacterActionsData))
                {
                    field.SetValue(state, Actions);
                }
                if (field.FieldType == typeof(CharacterAbilities))
                {
                    field.SetValue(state, Abilities);
                }
            }
            return state;
        }

        // Holds a bool of CharacterActionsData, or SlideUnlocked; Jump holds the Jump button too.
        // False for no such flag.
        public bool Hold(string flag)
        {
            object asset = flag == nameof(CharacterAbilities.SlideUnlocked) ? Abilities : Actions;
            FieldInfo field = asset.GetType().GetField(flag);
            if (field == null || field.FieldType != typeof(bool))
            {
                return false;
            }
            field.SetValue(asset, true);
            if (flag == nameof(CharacterActionsData.Jump))
            {
                Input.heldButtons.Add("Jump");
            }
            return true;
        }

        // Enter, then each frame the state's update and the physics step: gravity adds to the
        // velocity unless grounded, and the body moves by its velocity. Exit at the end.
        public void Run(StateMachineBehaviour state, int frames, float frameTime = FrameTime)
        {
            Time.deltaTime = frameTime;
            var stateInfo = new AnimatorStateInfo();
            state.OnStateEnter(Animator, stateInfo, 0);
            for (int frame = 0; frame < frames; frame++)
            {
                state.OnStateUpdate(Animator, stateInfo, 0);
                if (!Actions.IsGrounded)
                {
                    Rigidbody.velocity += Physics.gravity * frameTime;
                }
                Player.transform.position += Rigidbody.velocity * frameTime;
            }
            state.OnStateExit(Animator, stateInfo, 0);
        }

        // The animator parameters that are true, in CharacterStateEnum's order.
        public string[] TrueParameters()
        {
            return Enum.GetNames(typeof(CharacterStateEnum)).Where(Animator.GetBool).ToArray();
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(Player);
            Input.heldButtons.Clear();
        }
    }
}
