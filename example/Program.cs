/*
 * Runs one character state named by the first argument for the number of frames in the second,
 * with the remaining arguments held as flags, then prints the true parameters, position, velocity,
 * collider and jump count. Any bad argument prints the usage text and exits with 2.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace ProjectAsteroid.Example
{
    /// <summary>
    /// Runs one state from its start: dotnet run --project example -- State frames [flag ...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The invariant culture keeps the decimal point a dot in the printed numbers.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            using (var host = new PlayerHost())
            {
                StateMachineBehaviour state = args.Length > 0 ? host.CreateState(args[0]) : null;
                int frames = 0;
                // This check short-circuits: flags are held only once the state and frame count
                // are valid, and All stops at the first unknown flag. A zero or negative frame
                // count still parses and runs only enter and exit.
                if (state == null || args.Length < 2 || !int.TryParse(args[1], out frames)
                    || !args.Skip(2).All(host.Hold))
                {
                    Console.Error.WriteLine("usage: dotnet run --project example -- <State> <frames> [flag ...]");
                    Console.Error.WriteLine("  State: Idle Movement Crouching CrouchMoving JumpPrep Jump Falling Landing Slide");
                    Console.Error.WriteLine("  flag: MoveForward MoveBack MoveRight MoveLeft Crouch Jump Dodge IsGrounded IsCeiling SlideUnlocked");
                    return 2;
                }
                host.Run(state, frames);
                Console.WriteLine("parameters: " + string.Join(" ", host.TrueParameters()));
                Console.WriteLine("position:   " + Format(host.Player.transform.position));
                Console.WriteLine("velocity:   " + Format(host.Rigidbody.velocity));
                Console.WriteLine($"collider:   centre {Format(host.Collider.center)} height {host.Collider.height:0.000}");
                Console.WriteLine($"CurrentJumps {host.Actions.CurrentJumps}, Crouch {host.Actions.Crouch}");
            }
            return 0;
        }

        private static string Format(Vector3 v) => $"({v.x:0.000}, {v.y:0.000}, {v.z:0.000})";
    }
}
