using UnityEngine;

namespace Controller
{
    /// <summary>
    /// A side of a fight, the player or an enemy: health, and armor as the percentage of damage it
    /// takes off.
    /// </summary>
    public abstract class Entity : MonoBehaviour
    {
        [SerializeField] protected float health;
        [SerializeField] private float maxHealth = 20f;
        [SerializeField] private float armor;

        public float Health => health;
        public float MaxHealth => maxHealth;
        public float Armor => armor;

        public abstract void StartTurn();

        public abstract void ReceiveDamage(float damage, float breachChance);
    }
}
