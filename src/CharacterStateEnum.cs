/*
 * Members are turned into animator bool parameter names through ToString() by the state
 * behaviours.
 */
using UnityEngine;


namespace ProjectAsteroid
{
    public enum CharacterStateEnum
    {
        Grounded,
        Ceiling,
        MoveForward,
        MoveBack,
        MoveRight,
        MoveLeft,
        Jumping,
        Crouching,
        Dodge,
        Falling,
        Landing
    }
}
