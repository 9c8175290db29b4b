/*
 * Shows a GameCard's name, description, cost and sprite on a UI card, and slides the card up while
 * it is highlighted. Awake fills the UI from a card set in the inspector, and Init swaps in a card
 * and refreshes it later. Update eases the local y toward hightlightHeight or back to 0 each
 * frame.
 */
using Core;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CardUI : MonoBehaviour
{
    [SerializeField] GameCard gameCard;
    [Header("References")]
    [SerializeField] TextMeshProUGUI nameText;
    [SerializeField] TextMeshProUGUI descriptionText;
    [SerializeField] TextMeshProUGUI costText;
    [SerializeField] Image image; 
    [SerializeField] GameObject glow;
    [Range(0,.5f)]
    [SerializeField] float smoothing;
    [SerializeField] float hightlightHeight = 200;
    public bool IsHighlighted = false;

    public GameCard GameCard => gameCard;

    void Awake()
    {
        UpdateUI();
    }

    void Update()
    {
        Vector3 currentPos = transform.localPosition;
        float height;
        // Lerping by a fixed fraction each frame gives an exponential ease. With smoothing 0.1, a
        // card at y 0 moves to 20, then 38, toward 200. Smoothing 0 freezes it.
        if (IsHighlighted)
        {
            height = Mathf.Lerp(currentPos.y, hightlightHeight, smoothing);
        }else{
            height = Mathf.Lerp(currentPos.y, 0, smoothing);
        }
        currentPos.y = height;

        transform.localPosition = currentPos;

    }

    public void Init(GameCard card)
    {
        gameCard = card;
        UpdateUI();
    }

    public void SetGlow(bool value){
        glow.SetActive(value);
    }

    void UpdateUI()
    {
        // Without a GameCard, the texts and image keep whatever the prefab shows.
        if(gameCard == null){
            return;
        }
        SetText();
        SetImage();
    }

    void SetImage()
    {
        image.sprite = gameCard.Image;
    }

    void SetText()
    {
        nameText.text = gameCard.Name; 
        descriptionText.text = gameCard.Description;
        costText.text = gameCard.Cost.ToString();
    }
}
