/*
 * Fills three UI text fields at startup with saved lifetime totals from PlayerPrefs, showing 0 for
 * any key not yet saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
    public Text Coins;
    public Text Distance;
    public Text HighScore;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("AllTime")){
            Distance.text=PlayerPrefs.GetString("AllTime");
        }else{
            Distance.text="0";
        }
        if(PlayerPrefs.HasKey("HighScore")){
            // HighScore is stored as an int, while the other two keys hold strings, so only this
            // value needs converting for display.
            HighScore.text=PlayerPrefs.GetInt("HighScore").ToString();
        }else{
            HighScore.text="0";
        }
        if(PlayerPrefs.HasKey("AllTimeScore")){
            Coins.text=PlayerPrefs.GetString("AllTimeScore");
        }else{
            Coins.text="0";
        }
	}
}
