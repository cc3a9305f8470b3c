/*
 * Moves the object in 13-unit steps per frame toward a target height that each makeJump call
 * raises by 320. On reaching the target it starts waitx; 0.1 seconds later it steps down until y
 * reaches -369.03, then clears the descent flags and sets the target to -312. Any trigger entry
 * shows the game-over UI and hides the jump button.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

    public GameObject GameOverUI;
    public GameObject jumpUI;

    private int jump;
    private Vector3 newPos;
    private bool goDown;
    private bool waitTime;
    private float jumpHeight;

    void Start()
    {
        newPos = transform.position;
    }

	void Update () 
    {   
	    if ((jump == 1 || jump ==2) && transform.position.y < newPos.y && goDown == false)
        {
            Vector3 pos = transform.position;
            pos.y += 13f;
            transform.position = pos;
        }
        else if (jump == 1 || jump == 2 && transform.position.y >=newPos.y )
        {
            goDown = true;
            StartCoroutine("waitx");
        }

        if (goDown && waitTime && transform.position.y >= -369.03f)
        {
            jump = 0;
            Vector3 pos = transform.position;
            pos.y -= 13f;
            transform.position = pos;
        }
        else if (goDown && waitTime && transform.position.y <= -369.03f)
        {
            goDown = false;
            newPos.y = -312;
            waitTime = false;
        }
    }

    IEnumerator waitx()
    {
        yield return new WaitForSeconds(0.1f);
        waitTime = true;
    }

    public void makeJump()
    {
        // The counter caps at two stacked jumps.
        if (jump < 2 )
        { 
         jump ++;
         newPos.y += 320;    
        }
        
    }

    void makeGround()
    {
    }

    void resetJumpCounter()
    {        
        jump = 0;
        newPos.y = -369.03f;
	}

     void OnTriggerEnter2D(Collider2D other)
     {
        GameOverUI.SetActive(true);
        jumpUI.SetActive(false);
	}
}
