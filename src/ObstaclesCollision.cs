/*
 * Ends the run when a Player-tagged object enters an obstacle trigger. It shows a Chartboost
 * interstitial, plays the collision sound if the Sound entry is 1, destroys the player and calls
 * InGameUI.gameOverClick.
 */
using UnityEngine;

public class ObstaclesCollision : MonoBehaviour
{
    private AudioSource sound;

    // Use this for initialization
    void Start()
    {
        sound = GameObject.Find("CollisionSound").GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                sound.Play();
            }
            Destroy(other.gameObject);
            InGameUI.Instance.gameOverClick();
        }
    }
}
