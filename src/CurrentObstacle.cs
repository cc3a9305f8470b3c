/*
 * Slides left by SpeedManager's currentObstacle speed each frame and is destroyed once past x
 * -2000.
 */
using UnityEngine;

public class CurrentObstacle : MonoBehaviour {

	void Update () {
		if (transform.position.x < -2000) {
			Destroy (gameObject);
		}
		Vector3 pos = transform.position;
		pos.x -= SpeedManager.Instance.currentObstacle;
		transform.position = pos;
	}
}
