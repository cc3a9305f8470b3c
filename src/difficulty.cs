/*
 * Over the first 120 seconds of play, moves the speeds from their start values toward double,
 * ForceU from 300 toward 700 and ForceD from 0 toward -400. At 60 seconds the player speed is 15
 * and ForceU is 500; after 120 seconds the last values stay.
 */
using UnityEngine;

public class difficulty : MonoBehaviour
{

	float difficulyTime = 120;
	float gameplayTime;
	public GameObject GameoverScreen;
	// Update is called once per frame
	void Update ()
	{
		if (GameoverScreen.activeSelf == false) {
			gameplayTime += Time.deltaTime;
			float clamp = gameplayTime / difficulyTime;
			if (clamp < 1) {
				SpeedManager.Instance.chainObstacle = 20 + (20 * clamp);
				SpeedManager.Instance.currentObstacle = 10  + (10 * clamp);
				SpeedManager.Instance.player = 10 + (10 * clamp);
				SpeedManager.Instance.rocketObstacle = 20  + (20 * clamp);
				SpeedManager.Instance.rotatorObstacle = 20  + (20 * clamp);
				Jump.ForceU = 300+ (400 * clamp);
				Jump.ForceD = 0 - (400 * clamp);

			}
		}
	}
}
