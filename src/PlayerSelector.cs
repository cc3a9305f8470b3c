/*
 * Activates the character object that matches the "Player" entry written by GUIManager.Play and
 * stores its multiplier (1, 2 or 3) for ScoreManager. Any other value activates nothing and leaves
 * "Multiplier" unchanged.
 */
using UnityEngine;

public class PlayerSelector : MonoBehaviour
{
    public GameObject Player;
    public GameObject Player2;
    public GameObject Player3;

    // Use this for initialization
    void Start()
    {
        int i = PlayerPrefs.GetInt("Player");
        switch (i)
        {
            case 3:
                Player3.SetActive(true);
                PlayerPrefs.SetInt("Multiplier", 3);
                break;
            case 1:
                Player.SetActive(true);
                PlayerPrefs.SetInt("Multiplier", 1);
                break;
            case 2:
                Player2.SetActive(true);
                PlayerPrefs.SetInt("Multiplier", 2);
                break;
        }
    }
}
