/*
 * Makes a CardUI from cardPrefab for each card added, wires its button to select it, spaces the
 * hand evenly about the centre and has the CardDealer animate it in. Clicking a card highlights it
 * and clears the one before; an enemy's click then calls PlaySelectedCard, which asks the Player
 * to play the card and removes it only when that succeeds. ClearHand empties the hand and returns
 * its cards.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
    /// <summary>
    /// The player's hand: lays out the drawn cards, selects the one clicked and plays it on the
    /// enemy clicked next.
    /// </summary>
    public class HandManager : MonoBehaviour
    {
        [SerializeField] private GameObject cardPrefab;
        [SerializeField] private CardDealer cardDealer;
        [SerializeField] private Player player;
        [SerializeField] private float cardSpacing = 160f;

        private readonly List<CardUI> cards = new();
        private CardUI selected;

        public void AddCard(GameCard card)
        {
            CardUI cardUI = Instantiate(cardPrefab, transform.position, Quaternion.identity, transform).GetComponent<CardUI>();
            cardUI.Init(card);
            cardUI.GetComponent<Button>().onClick.AddListener(() => Select(cardUI));
            cards.Add(cardUI);
            // Laid out before Animate, so the dealer gets the card's final position.
            LayOut();
            cardDealer.Animate(cardUI.transform.position, cardUI.transform);
        }

        private void Select(CardUI card)
        {
            if (selected != null)
            {
                selected.IsHighlighted = false;
                selected.SetGlow(false);
            }

            selected = card;
            card.IsHighlighted = true;
            card.SetGlow(true);
        }

        /// <summary>
        /// A card that costs more energy than the player has stays in the hand.
        /// </summary>
        public void PlaySelectedCard(Entity enemy)
        {
            // A click on an enemy with no card selected does nothing.
            if (selected == null)   return;
            try
            {
                player.PlayCard(selected.GameCard, enemy);
            }
            catch (CardCostException)
            {
                // The card stays in the hand and stays selected.
                return;
            }

            cards.Remove(selected);
            Destroy(selected.gameObject);
            selected = null;
            LayOut();
        }

        public List<GameCard> ClearHand()
        {
            // The cards are collected before their objects are destroyed.
            List<GameCard> gameCards = cards.Select(card => card.GameCard).ToList();
            foreach (CardUI card in cards)
            {
                Destroy(card.gameObject);
            }

            cards.Clear();
            selected = null;
            return gameCards;
        }

        private void LayOut()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                Vector3 position = cards[i].transform.localPosition;
                // Centred on x 0: three cards at spacing 160 go to -160, 0 and 160, and four to
                // -240, -80, 80 and 240.
                position.x = (i - (cards.Count - 1) / 2f) * cardSpacing;
                cards[i].transform.localPosition = position;
            }
        }
    }
}
