using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// The cards the player starts a fight with.
    /// </summary>
    public class Deck : ScriptableObject
    {
        [SerializeField] private List<GameCard> cards = new();

        public List<GameCard> Cards => cards;
    }
}
