using TMPro;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A line of text that shows a message for a couple of seconds.
    /// </summary>
    public class StatusText : MonoBehaviour
    {
        [SerializeField] private float showSeconds = 2f;

        private TextMeshProUGUI text;
        private float hideTime;

        private void Awake()
        {
            text = GetComponent<TextMeshProUGUI>();
        }

        public void DisplayMessage(string message)
        {
            text.text = message;
            hideTime = Time.time + showSeconds;
        }

        private void Update()
        {
            if (Time.time >= hideTime)
            {
                text.text = "";
            }
        }
    }
}
