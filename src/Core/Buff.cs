namespace Core
{
    /// <summary>
    /// A utility card's effect while it lasts: the card's value goes to armor (percent), attack (a
    /// fraction of damage) or accuracy (percent), by its effect.
    /// </summary>
    public class Buff
    {
        public int Rounds { get; set; }
        public float IncreasedArmor { get; }
        public float IncreasedAttack { get; }
        public float IncreaseAccuracy { get; }

        public Buff(UtilityCard card)
        {
            Rounds = card.Rounds;
            IncreasedArmor = card.Effect == UtilityEffect.IncreaseArmor ? card.Value : 0f;
            IncreasedAttack = card.Effect == UtilityEffect.IncreaseAttack ? card.Value : 0f;
            IncreaseAccuracy = card.Effect == UtilityEffect.IncreaseAccuracy ? card.Value : 0f;
        }
    }
}
