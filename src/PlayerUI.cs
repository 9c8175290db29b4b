/*
 * Drives the player's fight HUD: health and mana text and fill bars, status messages, the end-turn
 * button, the breach overlay, and the win and death popups. Awake uses the first Player found if
 * none is assigned, registers this UI with both the Player and the GameManager, and hides the
 * popups and breach. Player and GameManager then call back in: StartTurn re-enables the end-turn
 * button, while OnFightEnd and OnDeath show a popup and report the outcome to the GameManager.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Controller;

public class PlayerUI : MonoBehaviour
{
    [SerializeField] Player player;

    [Header("References")]
    [SerializeField] TextMeshProUGUI healthText;
    [SerializeField] Image healthImage;
    [SerializeField] UI.StatusText statusText;
    [Space]
    [SerializeField] TextMeshProUGUI manaText;
    [SerializeField] Image manaImage;
    [Space]
    [SerializeField] Button endTurnButton;
    [SerializeField] GameObject endPopup;
    [SerializeField] GameObject breach;
    [SerializeField] GameObject DeathPopUp;

    void Awake()
    {
        // An inspector reference takes precedence; otherwise the first Player in the scene is
        // used.
        if (player == null)
            player = FindObjectOfType<Player>();
        player.SetPlayerUI(this);

        endPopup.SetActive(false);
        DeathPopUp.SetActive(false);
        // breach is optional, and every use of it checks for null.
        if (breach != null)
            breach.SetActive(false);

        var gameManager = FindObjectOfType<GameManager>();
        if (gameManager != null)
        {
            gameManager.SetPlayerUI(this);
        }
        else
        {
            Debug.LogError("No GameMananger found");
        }
    }

    public void ActivateBreach()
    {
        if (breach != null)
            breach.SetActive(true);
    }

    public void DeactivateBreach()
    {
        if (breach != null)
            breach.SetActive(false);
    }

    public void StartTurn()
    {
        endTurnButton.interactable = true;
    }

    public void OnFightEnd(GameManager manager)
    {
        endPopup.SetActive(true);
        manager.FinishedFight();
    }

    internal void OnDeath(GameManager manager)
    {
        DeathPopUp.SetActive(true);
        manager.AbortFight();
    }

    public void EndTurn()
    {
        player.EndTurn();
        //Setting EndTurnButton to false until enemies have finished their turn
        endTurnButton.interactable = false;
    }

    public void DisplayMessage(string message)
    {
        statusText.DisplayMessage(message);
    }
    public void UpdateMana()
    {
        manaText.text = player.Mana.ToString();
        // Fill is the mana fraction, so 3 of 5 mana fills 0.6 of the bar. Clamp keeps values
        // outside 0 to MaxMana within the bar.
        manaImage.fillAmount = Mathf.Clamp(player.Mana / (float)player.MaxMana, 0, 1);
    }

    internal void UpdateHealth()
    {
        healthText.text = player.Health.ToString();
        healthImage.fillAmount = Mathf.Clamp(player.Health / player.MaxHealth, 0, 1);
    }


}
