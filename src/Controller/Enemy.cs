/*
 * An enemy attacks when Fight calls StartTurn: it plays its attack sound and sends one Attack
 * against the Player through Fight.Attack, which rolls the hit. Damage coming back is cut by
 * armor, shown as a floating number and in the health text, and a fall to zero is reported to
 * Fight. A click on it plays the hand's selected card on it.
 */
using TMPro;
using UI;
using UnityEngine;

namespace Controller
{
    /// <summary>
    /// An opponent: attacks the player on its turn, takes armor-reduced damage, and has the selected
    /// card played on it when clicked.
    /// </summary>
    public class Enemy : Entity
    {
        [SerializeField] private float attackDamage = 3f;
        [SerializeField] private float hitChance = 80f;
        [SerializeField] private float breachChance;
        [SerializeField] private TextMeshProUGUI healthText;
        [SerializeField] private GameObject damageTextPrefab;
        [SerializeField] private Vector3 damageTextSpawn = Vector3.up;

        private Fight fight;
        private EnemySFXManager attackSFX;
        private EnemyDamageDeathSFX damageDeathSFX;

        private void Awake()
        {
            fight = FindObjectOfType<Fight>();
            attackSFX = GetComponent<EnemySFXManager>();
            damageDeathSFX = GetComponent<EnemyDamageDeathSFX>();
            // Health starts full here, whatever the serialized health held.
            health = MaxHealth;
            healthText.text = health.ToString();
        }

        public override void StartTurn()
        {
            attackSFX.AttackSFX();
            fight.Attack(new Attack(attackDamage, FindObjectOfType<Player>(), hitChance, breachChance));
        }

        public override void ReceiveDamage(float damage, float breachChance)
        {
            // A dead enemy ignores further hits, so its death is reported to Fight only once.
            if (health <= 0)    return;
            string shown = "Miss";
            // Zero damage is a miss, as for the player.
            if (damage != 0)
            {
                // Armor is a percentage clamped to 0..100: damage 10 against armor 25 gives 10 *
                // 0.75 = 7.5, and armor 150 gives 0.
                float actualDamage = Mathf.Max(damage * (1f - Mathf.Clamp(Armor, 0f, 100f) / 100f), 0f);
                health = Mathf.Max(0f, health - actualDamage);
                shown = $"-{actualDamage}";
                damageDeathSFX.DamageSFX();
            }

            Instantiate(damageTextPrefab, Vector3.zero, Quaternion.identity, transform).GetComponent<DamageNumber>().Init(shown, damageTextSpawn);
            healthText.text = health.ToString();
            // An exact comparison works because the line above clamps health at 0.
            if (health == 0)
            {
                damageDeathSFX.DeathSFX();
                fight.EntityDied(this);
            }
        }

        private void OnMouseDown()
        {
            FindObjectOfType<HandManager>().PlaySelectedCard(this);
        }
    }
}
