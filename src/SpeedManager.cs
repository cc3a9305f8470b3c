/*
 * Holds the per-frame movement amounts that the player and obstacles read; difficulty rewrites
 * them during a run and gameOverClick sets them to zero.
 */
using UnityEngine;

public class SpeedManager : MonoBehaviour
{
	private static SpeedManager _Instance;
	public float player = 10;
	public float currentObstacle = 10;
	public float chainObstacle = 10;
	public float rocketObstacle = 20;
	public float rotatorObstacle = 20;

	public static SpeedManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(SpeedManager)) as SpeedManager;
			}

			return _Instance;
		}
	}
}
