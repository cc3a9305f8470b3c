/*
 * On collision entry, plays the reverse walk animation chosen by the character's name. When any
 * Player-tagged object leaves the collision, it plays RotateDown. Entry matches names, while exit
 * matches the tag.
 */
using UnityEngine;

public class WalkReverse : MonoBehaviour {

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "Player")
        {
            other.gameObject.GetComponent<Animator>().Play("WalkReverse");
        }
        else if (other.gameObject.name == "Player2")
        {
            other.gameObject.GetComponent<Animator>().Play("P2RWalk");
        }
        else if (other.gameObject.name == "Player3")
        {
            other.gameObject.GetComponent<Animator>().Play("P3RWalk");

        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" )
        {
            other.gameObject.GetComponent<Animator>().Play("RotateDown");
        }
    }
}
