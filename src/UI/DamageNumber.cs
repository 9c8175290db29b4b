using TMPro;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A damage number, or "Miss", shown where it is put and removed after a moment.
    /// </summary>
    public class DamageNumber : MonoBehaviour
    {
        [SerializeField] private float lifetime = 1f;

        public void Init(string text, Vector3 position)
        {
            GetComponent<TextMeshProUGUI>().text = text;
            transform.localPosition = position;
            Destroy(gameObject, lifetime);
        }
    }
}
