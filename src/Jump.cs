/*
 * Gives the player a hold-to-rise control. While the button or touch is held, falling velocity is
 * cancelled and an upward force is applied; on release, rising velocity is cancelled and a
 * downward force is applied. ForceU and ForceD are the velocity thresholds that switch between
 * strong and weak force, and difficulty raises them over time.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{

    /// <summary>
    /// ForceD starts at 0 until difficulty sets it.
    /// </summary>
    public static float ForceU =300f, ForceD;

    // Update is called once per frame
    void Update()
    {

        // The press animation is picked by object name; other names skip it.
        if (this.gameObject.name == "Player")
        {
            if (Input.GetMouseButtonDown(0))
            {
                GetComponent<Animator>().Play("Jump");
            }
        }
        else if (this.gameObject.name == "Player3")
        {
            if (Input.GetMouseButtonDown(0))
            {
                GetComponent<Animator>().Play("P3Walk");
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (GetComponent<Rigidbody2D>().velocity.y < 0)
            {
                Vector3 newVelo = GetComponent<Rigidbody2D>().velocity;
                newVelo.y = 0;
                GetComponent<Rigidbody2D>().velocity = newVelo;
            }

            // Below ForceU a strong 5000 push is applied, above it a weak 500; at the start, a
            // velocity of 150 against 300 gets the strong push.
            if (GetComponent<Rigidbody2D>().velocity.y < ForceU)
            {
                Vector2 forceUp = new Vector2(0, 5000);
                GetComponent<Rigidbody2D>().AddForce(forceUp);
            }
            else
            {
                Vector2 forceUp = new Vector2(0, 500);
                GetComponent<Rigidbody2D>().AddForce(forceUp);
            }
        }
        else
        {
            if (GetComponent<Rigidbody2D>().velocity.y > 0)
            {
                Vector3 newVelo = GetComponent<Rigidbody2D>().velocity;
                newVelo.y = 0;
                GetComponent<Rigidbody2D>().velocity = newVelo;
            }

            if (GetComponent<Rigidbody2D>().velocity.y > ForceD)
            {
				Vector2 forceDown = new Vector2(0, -2000);
                GetComponent<Rigidbody2D>().AddForce(forceDown);
            }
            else
            {
				Vector2 forceDown = new Vector2(0, -500);
                GetComponent<Rigidbody2D>().AddForce(forceDown);
            }

        }
    }
}
