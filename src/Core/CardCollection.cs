using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Core
{
    /// <summary>
    /// A pile of cards, such as the draw pile or the graveyard, holding at most maxCards; the top is
    /// the end of the list.
    /// </summary>
    [Serializable]
    public class CardCollection
    {
        [SerializeField] private List<GameCard> cards = new();
        [SerializeField] private int maxCards;

        public List<GameCard> Cards => cards;

        public CardCollection(IEnumerable<GameCard> startCards = null, int maxCards = int.MaxValue)
        {
            this.maxCards = maxCards;
            if (startCards != null)
            {
                AddCards(startCards);
            }
        }

        public bool IsEmpty() => cards.Count == 0;

        public void Shuffle()
        {
            for (int i = cards.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                (cards[i], cards[j]) = (cards[j], cards[i]);
            }
        }

        public GameCard DrawCard()
        {
            GameCard card = cards[^1];
            cards.RemoveAt(cards.Count - 1);
            return card;
        }

        /// <summary>
        /// A card beyond maxCards is not added.
        /// </summary>
        public void AddCard(GameCard card)
        {
            if (cards.Count < maxCards)
            {
                cards.Add(card);
            }
        }

        public void AddCards(IEnumerable<GameCard> newCards)
        {
            foreach (GameCard card in newCards)
            {
                AddCard(card);
            }
        }

        public void Clear() => cards.Clear();
    }
}
