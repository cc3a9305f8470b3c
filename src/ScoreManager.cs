/*
 * Tracks the current run and the stored totals. Coins and distance live in fields, while the
 * multiplier, the high score and the two all-time totals are properties backed by PlayerPrefs.
 * Each Update outside game over advances distance and refreshes both the HUD and the game-over
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
	public Text currentGoldUI;
	public Text distanceUI;
	public Text GOScore;
	public Text GODistance;
	public Text GOGold;

	public GameObject GameOverUI;

	public int Coins;
	public float currentDistance;

	/// <summary>
	/// Each getter writes its default (1, "0" or 0) when the key is missing, so the first read also
	/// creates the entry.
	/// </summary>
	public int multiplier{
		get{
			if (PlayerPrefs.HasKey ("Multiplier")) {
				return PlayerPrefs.GetInt ("Multiplier"); 
			} else {
				PlayerPrefs.SetInt ("Multiplier", 1); 
				return 1;
			}
		}
	}

	/// <summary>
	/// Stored as a string; InGameUI parses it, adds the run and writes it back.
	/// </summary>
	public string allTime
	{
		get
		{
			if (PlayerPrefs.HasKey("AllTime"))
			{
				return PlayerPrefs.GetString("AllTime");
			}
			else
			{
				PlayerPrefs.SetString("AllTime", "0");
				return "0";
			}
		}

		set
		{
			PlayerPrefs.SetString("AllTime", value);
		}
	}

	public string allTimeScore
	{
		get
		{
			if (PlayerPrefs.HasKey("AllTimeScore"))
			{
				return PlayerPrefs.GetString("AllTimeScore");
			}
			else
			{
				PlayerPrefs.SetString("AllTimeScore", "0");
				return "0";
			}
		}

		set
		{
			PlayerPrefs.SetString("AllTimeScore", value);
		}
	}

	public int highscore
	{
		get
		{
			if (PlayerPrefs.HasKey("HighScore"))
			{
				return PlayerPrefs.GetInt("HighScore"); 
			}
			else
			{
				PlayerPrefs.SetInt("HighScore", 0); 
				return 0;
			}

		}

		set
		{
			PlayerPrefs.SetInt("HighScore", value);
		}
	}

	private static ScoreManager _Instance;

	public static ScoreManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
			}

			return _Instance;
		}
	}

	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Highscore:" +Instance.highscore);
		Debug.Log ("total distance:" +Instance.allTime);
		Debug.Log ("total coins:" +Instance.Coins);
	}
	

	//UI ELEMENT UPDATE SCORE
	void Update()
	{

		if (GameOverUI.activeSelf == false)
		{
			// Distance grows by elapsed seconds, so it counts time survived: 30 seconds gives 30.
			Instance.currentDistance += Time.deltaTime;
			currentGoldUI.text = Instance.Coins.ToString();
			distanceUI.text = ((int)Instance.currentDistance).ToString();
			GOGold.text = Instance.Coins.ToString ();
			GODistance.text = ((int)Instance.currentDistance).ToString();
			// Same formula InGameUI uses for the final score; a distance of 30 and 4 coins at
			// multiplier 3 show 102.
			GOScore.text = ((int)((Instance.currentDistance + Instance.Coins) * Instance.multiplier)).ToString ();

		}

	}

}
