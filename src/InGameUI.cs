/*
 * Handles the end of a run and the game-over buttons. gameOverClick scores the run, updates the
 * high score and running totals in ScoreManager, shows the game-over panel and zeroes every speed
 * in SpeedManager so the movers stop. The share button captures a screenshot, waits for the file
 * to appear, then hands it to Android's share sheet through a send intent.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class InGameUI : MonoBehaviour {
	public GameObject gameOver;
	public GameObject obstacle;
	public GameObject player;
	public GameObject jumpUI;

	private static InGameUI _Instance;

	/// <summary>
	/// Cached lookup of the scene's InGameUI; it returns null if none exists.
	/// </summary>
	public static InGameUI Instance
	{
		get
		{
			if (_Instance == null)
			{   
				_Instance = FindObjectOfType(typeof(InGameUI)) as InGameUI;
			}

			return _Instance;
		}
	}

	public void gameOverClick()
	{
		obstacle.SetActive (false);
		player.SetActive (false);
		// Score is (distance + coins) × multiplier, truncated: a distance of 42.7 and 5 coins at
		// multiplier 2 give 95.
		int score = (int)((ScoreManager.Instance.currentDistance + ScoreManager.Instance.Coins) * ScoreManager.Instance.multiplier);

		//whenever a high score is made
		if (score > ScoreManager.Instance.highscore) {			
			ScoreManager.Instance.highscore = score;
			LeaderBoard.ReportScore(score);
		}

		// The totals are kept as numeric strings; distance is truncated before it is added.
		ScoreManager.Instance.allTime = (int.Parse(ScoreManager.Instance.allTime) + (int)ScoreManager.Instance.currentDistance).ToString();	
		ScoreManager.Instance.allTimeScore = (int.Parse(ScoreManager.Instance.allTimeScore) + score).ToString();
		Debug.Log ("Saved OverallScore:" + ScoreManager.Instance.allTimeScore);
		Instance.gameOver.SetActive (true);	
        Instance.jumpUI.SetActive(false);
		SpeedManager.Instance.chainObstacle =  0;
		SpeedManager.Instance.currentObstacle = 0;
		SpeedManager.Instance.player = 0;
		SpeedManager.Instance.rocketObstacle = 0;
		SpeedManager.Instance.rotatorObstacle = 0;
	}

	public void restart()
	{
		Application.LoadLevel (1);
	}

	public void mainMenu()
	{
		Application.LoadLevel (0);
	}

    //GAMEOVER UI ELEMENT SHARE SCORE
	public void shareImage()
    {
        // Deleting first makes the wait below hold until the new screenshot exists, rather than
        // finding an older file.
        File.Delete(Application.persistentDataPath + "/Bla.png");
        Application.CaptureScreenshot("Bla.png");
        StartCoroutine("shareWhenSaved");
	}			

	//the screenshot is written at the end of the frame: share it once it is there
	IEnumerator shareWhenSaved()
	{
		while (!File.Exists(Application.persistentDataPath + "/Bla.png"))
		{
			yield return null;
		}
		ShareImage (Application.persistentDataPath +"/Bla.png", "", "", "");
	}

	public static void ShareImage(string imageFileName, string subject, string title, string message)
	{
		var intentClass = new AndroidJavaClass("android.content.Intent");
		var intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

		var uriClass = new AndroidJavaClass("android.net.Uri");
		var fileObject = new AndroidJavaObject("java.io.File", imageFileName);
		var uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

		var fileExist = fileObject.Call<bool>("exists");
		Debug.Log("File exist : " + fileExist);
		if (fileExist)
		{
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}

		var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
