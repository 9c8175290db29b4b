/*
 * Runs the player's side of a card battle: the deck becomes a draw pile in Awake, is shuffled in
 * Start, and each StartTurn refills it from the graveyard when low, applies breach damage, adds
 * mana, ages buffs and deals a hand. PlayCard spends mana and dispatches on the card's type to an
 * attack routed through Fight, a buff, extra draws, a breach repair, or mana and health
 * restoration, then moves the card to the graveyard. EndTurn hands control back to Fight and
 * discards the hand. ReceiveDamage rolls for breach, reduces damage by armor and reports death to
 * Fight. The buff bonus fields are shared state, rebuilt from the buff list only by ApplyBuffs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Controller
{
    public enum EnemyType
    {
        Larry,
        Barracuda,
        Crab,
        Frogfish,
        Jellyfish,
        Kalmar,
        Nautilus,
    }

    public class Player : Entity
    {
        [SerializeField] private Deck deck;

        [SerializeField] private int maxCards = 60;

        // Card Draw
        [SerializeField] private CardCollection drawPile;
        [SerializeField] private CardCollection graveyard;
        [SerializeField] private int cardDrawCount = 5;
        // Mana Management
        private int mana;
        [SerializeField] private int maxMana;
        [SerializeField] private int addManaPerRound = 1;

        private List<Buff> buffs = new();

        private bool playerTurn;

        /// <summary>
        /// While set, every StartTurn costs 2 damage, and only a RepairBreach card clears it.
        /// </summary>
        [SerializeField] private bool isBreached;

        /// <summary>
        /// Totals summed from active buffs; attack is a fraction (0.5 means +50%), while armor and
        /// accuracy are added as percentage points.
        /// </summary>
        private float increasedAttack;
        private float increasedArmor;
        private float increasedAccuracy;

        public int Mana => mana;
        public int MaxMana => maxMana;

        [Header("Refs")] [SerializeField] private Fight fight;
        [SerializeField] private HandManager hand;
        [SerializeField] private PlayerUI playerUI;
        [SerializeField] private GameObject damageTextPrefab;
        [SerializeField] private Transform canvasTransform;
        [SerializeField] private Vector3 damageTextSpawn = new Vector3(2.1f, 1.5f, 0);

        private Animator animator;

        public void SetPlayerUI(PlayerUI ui)
        {
            playerUI = ui;
        }

        private void UpdateUI()
        {
            playerUI.UpdateHealth();
        }

        private void Awake()
        {
            // Replaces any inspector value with the first Canvas found on this object or its
            // children, which is where damage numbers are spawned.
            canvasTransform = gameObject.GetComponentInChildren<Canvas>().transform;

            drawPile = new CardCollection(deck.Cards, maxCards);
            graveyard = new CardCollection();

            mana = maxMana;
            health = MaxHealth;

            playerTurn = false;
            buffs.Clear();
            increasedAccuracy = 0;
            increasedAttack = 0;
            increasedArmor = 0;
        }

        private void Start()
        {
            animator = GetComponent<Animator>();
            drawPile.Shuffle();

            UpdateUI();
            playerUI.UpdateMana();
        }

        public override void StartTurn()
        {
            // The threshold is fixed at 5 and does not follow cardDrawCount.
            if (drawPile.Cards.Count < 5)
            {
                ReviveAllCards();
            }

            if (isBreached)
            {
                StartCoroutine(BreachDamage());
            }

            // Example: mana 3, +1 per round, maxMana 4 gives 4, and a further round still gives 4.
            mana = Mathf.Clamp(mana + addManaPerRound, 0, maxMana);

            // Rounds are counted down before ApplyBuffs, so a buff created with 2 rounds loses 1
            // here and is dropped at the following StartTurn when it reaches 0.
            foreach (Buff buff in buffs)
            {
                buff.Rounds--;
            }

            ApplyBuffs();

            for (int i = 0; i < cardDrawCount; i++)
            {
                hand.AddCard(DrawCard());
            }

            playerUI.UpdateMana();
            playerUI.UpdateHealth();

            playerTurn = true;
            playerUI.StartTurn();
        }

        private IEnumerator BreachDamage()
        {
            yield return new WaitForSeconds(1f);
            ReceiveDamage(2f, 0f);
        }

        public void PlayCard(GameCard card, Entity enemy)
        {
            // Plays outside the player's turn are ignored silently, with no mana spent.
            if (!playerTurn)   return;
            if (mana < card.Cost)
            {
                playerUI.DisplayMessage("Not enough energy!");
                // Throws after the message, so mana, hand and graveyard stay untouched and the
                // caller must handle the exception.
                throw new CardCostException();
            }

            mana = Math.Max(0, mana - card.Cost);

            switch (card)
            {
                case OffensiveCard attackCard:
                    // Example: Damage 10 with increasedAttack 0.5 gives 15, and a HitChance of 95
                    // plus 10 accuracy is clamped to 100.
                    fight.Attack(new Attack(attackCard.Damage * (1 + increasedAttack), enemy,
                        Mathf.Clamp(attackCard.HitChance + increasedAccuracy, 0f, 100f)));
                    break;
                case UtilityCard utilityCard:
                    switch (utilityCard.Effect)
                    {
                        case UtilityEffect.IncreaseArmor:
                        case UtilityEffect.IncreaseAttack:
                        case UtilityEffect.IncreaseAccuracy:
                            buffs.Add(new Buff(utilityCard));
                            // Applied at once so the new buff counts during this turn, not just
                            // from the next StartTurn.
                            ApplyBuffs();
                            break;
                        case UtilityEffect.DrawCards:
                            // Mathf.Round rounds halves to the even number, so a Value of 2.5
                            // draws 2 cards and 3.5 draws 4.
                            for (int i = 0; i < Mathf.Round(utilityCard.Value); i++)
                            {
                                hand.AddCard(DrawCard());
                            }

                            break;
                        case UtilityEffect.RepairBreach:
                            isBreached = false;
                            playerUI.DeactivateBreach();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                case DefensiveCard defensiveCard:
                    mana = Mathf.Clamp(mana + defensiveCard.RestoreMana, 0, maxMana);
                    health = Mathf.Clamp(health + defensiveCard.Heal, 0f, MaxHealth);
                    break;
            }

            // Every played card, of any type, ends in the graveyard and returns only when the draw
            // pile is revived.
            graveyard.AddCard(card);
            playerUI.UpdateMana();
            playerUI.UpdateHealth();
        }

        public void OnPlayerDeath()
        {
            animator.SetTrigger("Death");
            GetComponent<PlayerSFX>().PlayerDeathSFX();
        }

        private GameCard DrawCard()
        {
            GameCard drawnCard;
            do
            {
                if (drawPile.IsEmpty())
                {
                    ReviveAllCards();
                }

                drawnCard = drawPile.DrawCard();
            } while (drawnCard.Cost > maxMana);

            return drawnCard;
        }

        public void EndTurn()
        {
            if (!playerTurn)    return;
            // Fight is told before the hand is cleared into the graveyard.
            fight.EndTurn();
            UpdateUI();
            graveyard.AddCards(hand.ClearHand());

            playerTurn = false;
        }

        public override void ReceiveDamage(float damage, float breachChance)
        {
            // A dead player ignores further hits, so death is reported to Fight only once.
            if (health <= 0)    return;
            if (!isBreached)
            {
                // Random.value is in [0, 1], so a breachChance of 25 breaches about one hit in
                // four.
                isBreached = Random.value * 100f < breachChance;
                if (isBreached) playerUI.ActivateBreach();
            }

            // Zero damage stands for a missed attack and shows "Miss" without touching health.
            if (damage == 0)
            {
                Instantiate(damageTextPrefab, Vector3.zero, Quaternion.identity, canvasTransform).GetComponent<DamageNumber>().Init("Miss", damageTextSpawn);
            }
            else
            {
                float actualDamage =
                    Mathf.Max(damage * (1f - (Mathf.Clamp(Armor + increasedArmor, 0f, 100f) / 100f)), 0f);
                health = Mathf.Max(0f, health - actualDamage);
                 Instantiate(damageTextPrefab, Vector3.zero, Quaternion.identity, canvasTransform).GetComponent<DamageNumber>().Init($"-{actualDamage}", damageTextSpawn);
            }

            // An exact comparison works because the line above clamps health to 0.
            if (health == 0)
            {
                fight.EntityDied(this);
            }

            UpdateUI();
        }

        private void ReviveAllCards()
        {
            // The graveyard is cleared only after its cards have been copied into the draw pile.
            drawPile.AddCards(graveyard.Cards);
            drawPile.Shuffle();
            graveyard.Clear();
        }

        private void ApplyBuffs()
        {
            increasedAttack = 0;
            increasedArmor = 0;
            increasedAccuracy = 0;
            // Totals are reset and summed again each call, so expired buffs must be removed before
            // summing.
            buffs.RemoveAll(buff => buff.Rounds == 0);
            foreach (Buff buff in buffs)
            {
                increasedArmor += buff.IncreasedArmor;
                increasedAttack += buff.IncreasedAttack;
                increasedAccuracy += buff.IncreaseAccuracy;
            }
        }
    }
}
