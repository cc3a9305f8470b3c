using UnityEngine;

public class currentAnimation : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Random.Range with ints gives 0 or 1, so the animation starts now or after one second.
		int animate = Random.Range (0, 2);

		Invoke ("Animate", animate);
	}

	void Animate()
	{
		GetComponent<Animation>().Play ();
	}
	// Update is called once per frame
	void Update () {

	}

	public void nextAnimation()
	{
		int animate = Random.Range (0, 2);

		Invoke ("Animate", animate);
	}
}
