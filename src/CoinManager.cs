/*
 * Clones of the Coin prefab take a random height in -400..200 and slide left by SpeedManager's
 * player speed. Each is destroyed past x -2000, or when a Player-tagged collider touches it, which
 * adds a coin to ScoreManager.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {

	public static void GenerateCoin ()
	{
		Instantiate (Resources.Load ("Coin", typeof(GameObject)));
	}

	void Start () {
		Vector3 pos = transform.position;
		pos.y = Random.Range (-400f, 200f);
		transform.position = pos;
	}

	//moves with the world
	void Update () {
		if (transform.position.x < -2000) {
			Destroy (gameObject);
		}
		Vector3 pos = transform.position;
		pos.x -= SpeedManager.Instance.player;
		transform.position = pos;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Player") {
			ScoreManager.Instance.Coins++;
			Destroy (gameObject);
		}
	}
}
