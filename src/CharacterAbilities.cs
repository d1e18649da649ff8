using UnityEngine;

namespace ProjectAsteroid
{
    /// <summary>
    /// Abilities data asset: whether the slide is unlocked, how long it pushes (seconds) and how hard.
    /// </summary>
    public class CharacterAbilities : ScriptableObject
    {
        public bool SlideUnlocked;
        public float SliderActionTimer = 0.5f;
        public float SlideForce = 16f;
    }
}
