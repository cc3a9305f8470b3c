/*
 * Runs the main menu: a three-slot character carousel with lock overlays, a sound toggle, an
 * achievements panel, the Google Play leaderboard, a store link and quitting. Start seeds
 * PlayerPrefs defaults and records the scene's three sprites. Left and Right step the middle
 * index, re-place the sprites and re-apply the locks. Play saves the chosen character to "Player"
 * and loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using ChartboostSDK;

public class GUIManager : MonoBehaviour {

	public Image character;
	public GameObject left;
	public GameObject right;
	public GameObject leftPosChar;
	public GameObject midPosChar;
	public GameObject rightPosChar;
	public GameObject soundOn;
	public GameObject soundMute;
	public GameObject mainUI;
	public GameObject achievementUI;
	public GameObject successView;
	public GameObject failureView;
	public GameObject lockUI2;
	public GameObject lockUI3;

	/// <summary>
	/// Index of the stored sprite shown in the middle slot, cycling 0 to 2; 1 is the starting
	/// layout.
	/// </summary>
	private int currentMidState = 1;
	/// <summary>
	/// Reference order left, middle, right, filled in Start before any Left or Right call reads it.
	/// </summary>
	private Sprite[] characters = new Sprite[3];

	public void hideSuccessView()
	{
		successView.SetActive (false);
	}

	public void hideFailureView()
	{
		failureView.SetActive (false);
	}

	public void ShowLeaderboardUI () {
        Debug.Log("show");
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}
	
	void Start ()
	{

		// A missing unlock entry becomes 0, which lockCharacter treats as locked.
		if (PlayerPrefs.HasKey ("Character2") == false) {
			PlayerPrefs.SetInt("Character2",0);
		}
		if (PlayerPrefs.HasKey ("Character3") == false) {
			PlayerPrefs.SetInt("Character3",0);
		}

	

		Sprite rightCharacter = rightPosChar.GetComponent<Image> ().sprite;
		Sprite midCharacter = midPosChar.GetComponent<Image> ().sprite;
		Sprite leftCharacter = leftPosChar.GetComponent<Image> ().sprite;

		characters [2] = rightCharacter;
		characters [1] = midCharacter;
		characters [0] = leftCharacter;

		// On first run only the entry is written, so both icons keep their active state from the
		// scene.
		if (PlayerPrefs.HasKey ("Sound") == false) {
			PlayerPrefs.SetInt ("Sound", 1);
		} else {
			soundOn.SetActive(1 == PlayerPrefs.GetInt ("Sound"));
			soundMute.SetActive (0 == PlayerPrefs.GetInt ("Sound"));
		}
	
	}

	public void RateMyApp()
	{
		Application.OpenURL("market://details?id=com.switchup");
	}

	public void Sound(int i)
	{
		PlayerPrefs.SetInt ("Sound", i);
		soundOn.SetActive(1 == i);
		soundMute.SetActive (0 == i);
	}

	public void Right()
	{
		currentMidState ++;
		if (currentMidState > 2)
			currentMidState = 0;
		characterTransition ();
		// Both overlays are cleared first so one from the previous slot does not linger.
		lockUI2.SetActive (false);
		lockUI3.SetActive (false);
		lockCharacter ();
	}

	/// <summary>
	/// State 0 is gated by "Character2" and state 2 by "Character3", which Purchaser sets to 1.
	/// </summary>
	public void lockCharacter()
	{
		if (currentMidState == 0 && PlayerPrefs.GetInt ("Character2") == 0) {
			lockUI2.SetActive(true);
		}
		if (currentMidState == 2 && PlayerPrefs.GetInt ("Character3") == 0) {
			lockUI3.SetActive(true);
		}
	}
	
	public void Exit()
	{
		Application.Quit ();
	}

	public void Left()
	{
		currentMidState --;
		if (currentMidState < 0)
			currentMidState = 2;
		characterTransition ();
		lockUI2.SetActive (false);
		lockUI3.SetActive (false);
		lockCharacter ();
	}

	public void Play()
	{
		// Matches the displayed sprite's name; an unmet unlock or an unknown name loads nothing.
		string caller = character.sprite.name;

		switch(caller)
		{
		case "Character2":
			if (PlayerPrefs.GetInt ("Character3") == 1) {
				PlayerPrefs.SetInt ("Player", 3);
				Application.LoadLevel (1);			
			}
			break;
		case "Character3":
			PlayerPrefs.SetInt ("Player", 1);
			Application.LoadLevel (1);
			break;
		case "Character1":
			if (PlayerPrefs.GetInt ("Character2") == 1) {
				PlayerPrefs.SetInt ("Player", 2);
				Application.LoadLevel (1);
			}
			break;
		}
	}

	private void characterTransition()
	{
		// For example, state 2 shows characters[1], [2], [0] from left to right.
		Debug.Log (currentMidState);
		if (currentMidState == 0) {
			rightPosChar.GetComponent<Image>().sprite = characters [1];
			midPosChar.GetComponent<Image>().sprite = characters [0];
			leftPosChar.GetComponent<Image>().sprite = characters [2];
		}
		else if (currentMidState == 1) {
			rightPosChar.GetComponent<Image>().sprite = characters [2];
			midPosChar.GetComponent<Image>().sprite = characters [1];
			leftPosChar.GetComponent<Image>().sprite = characters [0];
		}
		else{
			rightPosChar.GetComponent<Image>().sprite = characters [0];
			midPosChar.GetComponent<Image>().sprite = characters [2];
			leftPosChar.GetComponent<Image>().sprite = characters [1];
		}
	}

	public void achievement()
	{
		mainUI.SetActive (false);
		achievementUI.SetActive (true);
	}

	public void achievementBack()
	{
		mainUI.SetActive (true);
		achievementUI.SetActive (false);

	}
}
