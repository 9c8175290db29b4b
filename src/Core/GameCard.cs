using UnityEngine;

namespace Core
{
    /// <summary>
    /// A card asset; its Name is the asset's name.
    /// </summary>
    public class GameCard : ScriptableObject
    {
        [SerializeField] private string description;
        [SerializeField] private int cost;
        [SerializeField] private Sprite image;

        public string Name => name;
        public string Description => description;
        public int Cost => cost;
        public Sprite Image => image;
    }
}
