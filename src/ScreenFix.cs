using UnityEngine;

public class ScreenFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Fixes the camera aspect at about 16:9 whatever the screen shape, so the visible world
		// range stays the same.
		Camera.main.aspect = 1.77f;
	}
}
