/*
 * On a collision, plays the walk animation chosen by the colliding object's name; other names are
 * ignored.
 */
using UnityEngine;

public class Walk : MonoBehaviour {

	void OnCollisionEnter2D (Collision2D other) {
		if (other.gameObject.name == "Player") {
			other.gameObject.GetComponent<Animator>().Play("Walk");

		}else if (other.gameObject.name == "Player2") {
			other.gameObject.GetComponent<Animator>().Play("P2Walk");

		}else if (other.gameObject.name == "Player3") {
			other.gameObject.GetComponent<Animator>().Play("P3Walk");
		}
        
	}
}
