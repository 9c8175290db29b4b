/*
 * Runs a fight once GameManager calls StartFight, which collects the Player and the enemies
 * present then and gives the player the first turn. EndTurn runs the enemies' turns as a
 * coroutine, each after enemyTurnDelay, then returns the turn to a living player. Every Attack
 * passes through here for the hit roll, and deaths come back through EntityDied, which reports the
 * player's death to the manager or removes the enemy, ending the fight when none remain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Controller
{
    /// <summary>
    /// Runs a fight's turns: the player's, then each living enemy's a second apart, until one side is
    /// dead.
    /// </summary>
    public class Fight : MonoBehaviour
    {
        [SerializeField] private float enemyTurnDelay = 1f;

        private GameManager manager;
        private Player player;
        private List<Enemy> enemies;

        public void StartFight(GameManager gameManager)
        {
            manager = gameManager;
            player = FindObjectOfType<Player>();
            // Only the enemies present at this moment take part.
            enemies = FindObjectsOfType<Enemy>().ToList();
            player.StartTurn();
        }

        /// <summary>
        /// Rolls the hit chance; a miss hands the target 0 damage.
        /// </summary>
        public void Attack(Attack attack)
        {
            // Random.value lies in 0..1, so HitChance 80 hits when the roll, times 100, falls
            // below 80, and HitChance 0 never hits.
            float damage = Random.value * 100f < attack.HitChance ? attack.Damage : 0f;
            attack.Target.ReceiveDamage(damage, attack.BreachChance);
        }

        public void EndTurn()
        {
            StartCoroutine(EnemyTurns());
        }

        private IEnumerator EnemyTurns()
        {
            // Runs over a copy, so an enemy that EntityDied removes while the coroutine waits
            // doesn't break the loop.
            foreach (Enemy enemy in enemies.ToList())
            {
                yield return new WaitForSeconds(enemyTurnDelay);
                // A destroyed enemy compares equal to null and is skipped.
                if (enemy != null && player.Health > 0)
                {
                    enemy.StartTurn();
                }
            }

            if (player.Health > 0)
            {
                player.StartTurn();
            }
        }

        public void EntityDied(Entity entity)
        {
            if (entity == player)
            {
                manager.PlayerDied();
                return;
            }

            // Any entity other than the player is taken to be an Enemy.
            enemies.Remove((Enemy)entity);
            Destroy(entity.gameObject);
            if (enemies.Count == 0)
            {
                FindObjectOfType<PlayerUI>().OnFightEnd(manager);
            }
        }
    }
}
