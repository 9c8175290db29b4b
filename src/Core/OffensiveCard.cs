using UnityEngine;

namespace Core
{
    /// <summary>
    /// Deals its damage to the enemy it is played on; HitChance is a percentage.
    /// </summary>
    public class OffensiveCard : GameCard
    {
        [SerializeField] private float damage;
        [SerializeField] private float hitChance = 100f;

        public float Damage => damage;
        public float HitChance => hitChance;
    }
}
