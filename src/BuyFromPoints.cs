/*
 * Handles a character purchase button. The coin balance is read once in Start from the string
 * saved under AllTimeScore. A click either spends coins or hands off to the Purchaser component,
 * depending on which sprite is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyFromPoints : MonoBehaviour
{
    public GameObject successView;
    public GameObject failureView;
    public GameObject buy2;

    public Image image;

    /// <summary>
    /// Stays 0 when no balance has been saved, so a coin purchase then fails.
    /// </summary>
    private int coins ;
    private int price = 90000;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("AllTimeScore"))
        {
            coins = int.Parse(PlayerPrefs.GetString("AllTimeScore"));
        }
    }

    private bool isPurchasable()
    {
        // A balance exactly equal to the price, 90000, is enough to buy.
        if (coins < price)
        {
            return false;
        }
        return true;
    }

    public void onCharacterClicked()
    {
        // A missing Character2 key reads as 0, so it counts as not yet owned.
        if(image.sprite.name == "Character1" && PlayerPrefs.GetInt("Character2") == 0)
        {
            purchase();
            Debug.Log("COINS");
        }

        else if(image.sprite.name == "Character2" && PlayerPrefs.GetInt("Character3") == 0)
        {
            GetComponent<Purchaser>().BuyNonConsumable();
            Debug.Log("IAP");
        }
    }

    public void purchase()
    {
        if (isPurchasable())
        {
            // With 100000 coins, 10000 is saved back as a string, the form Start parses.
            int updatedBalance = coins - price;
            PlayerPrefs.SetString("AllTimeScore", updatedBalance.ToString());
            PlayerPrefs.SetInt("Character2", 1);
            successView.SetActive(true);
            buy2.SetActive(false);

        }
        else
        {
            failureView.SetActive(true);
        }

    }
}
