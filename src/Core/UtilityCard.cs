using UnityEngine;

namespace Core
{
    /// <summary>
    /// Applies its effect with its value; a buff lasts the given rounds.
    /// </summary>
    public class UtilityCard : GameCard
    {
        [SerializeField] private UtilityEffect effect;
        [SerializeField] private float value;
        [SerializeField] private int rounds = 1;

        public UtilityEffect Effect => effect;
        public float Value => value;
        public int Rounds => rounds;
    }
}
