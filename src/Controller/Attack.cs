/*
 * Carries one blow to Fight.Attack, which rolls HitChance and passes Damage and BreachChance to
 * Target; every value is fixed once built.
 */
namespace Controller
{
    /// <summary>
    /// One blow; HitChance and BreachChance are percentages.
    /// </summary>
    public class Attack
    {
        public float Damage { get; }
        public Entity Target { get; }
        public float HitChance { get; }
        public float BreachChance { get; }

        public Attack(float damage, Entity target, float hitChance, float breachChance = 0f)
        {
            Damage = damage;
            Target = target;
            HitChance = hitChance;
            BreachChance = breachChance;
        }
    }
}
