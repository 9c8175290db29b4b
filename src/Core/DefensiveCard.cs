using UnityEngine;

namespace Core
{
    /// <summary>
    /// Heals the player and restores energy.
    /// </summary>
    public class DefensiveCard : GameCard
    {
        [SerializeField] private float heal;
        [SerializeField] private int restoreMana;

        public float Heal => heal;
        public int RestoreMana => restoreMana;
    }
}
