/*
 * Scrolls three ground blocks left by the shared player speed each frame and recycles each one in
 * turn once it passes x -2560. A timer spawns random obstacle prefabs under the obstacle object.
 * Both pause while the game-over UI is active.
 */
using UnityEngine;

public class Generator : MonoBehaviour {
	public GameObject gameOverUI;
	public GameObject startBlock;
	public GameObject midBlock;
	public GameObject lastBlock;
	public GameObject obstacle;
	bool once;
	int current;
	GameObject[] blocks;

	void Start () {
		blocks = new GameObject[] {startBlock,midBlock,lastBlock};

		// The first spawn comes after 2 seconds, then one every 2 seconds.
		InvokeRepeating ("generateBlock",2,2);
	}

	void Update () {
		float player = SpeedManager.Instance.player;
		if (!gameOverUI.activeInHierarchy) {
			Vector3 startPos = startBlock.transform.position;
			startPos.x -= player;
			startBlock.transform.position = startPos;

			Vector3 midPos = midBlock.transform.position;
			midPos.x -= player;
			midBlock.transform.position = midPos;

			Vector3 lastPos = lastBlock.transform.position;
			lastPos.x -= player;
			lastBlock.transform.position = lastPos;


			// The recycled block lands at 5120 plus its overshoot, so -2570 gives 5110, and it
			// keeps lastBlock's y and z; current then cycles 0, 1, 2.
			if (blocks [current].transform.position.x <= -2560) {	
				once = true;
				lastPos.x = 5120 + (blocks [current].transform.position.x - (-2560));
				blocks [current].transform.position = lastPos;
				current++;
				if (current > 2)
					current = 0;
			}
		}
	}

	void generateBlock()
	{
		if (!gameOverUI.activeSelf) 
		{
			string[] obs = {"CurrentObstacle","ChainObstacle","RocketObstacle","RotatorObstacle"};

			GameObject spawnedObstacle = Instantiate (Resources.Load (obs [Random.Range(0,4)], typeof(GameObject))) as GameObject;
			spawnedObstacle.transform.SetParent (obstacle.transform);
			CoinManager.GenerateCoin ();
		}
	}
}
