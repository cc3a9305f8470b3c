/*
 * Places a spawned rocket at a random height from -400 to 200, moves it left by the shared rocket
 * speed each frame and destroys it once x passes -2000.
 */
using UnityEngine;

public class RocketObstacle : MonoBehaviour
{
    private float positionY;

    // Use this for initialization
    void Start()
    {
        Vector3 pos = transform.position;
        pos.y = Random.Range(-400f, 200f);
        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < -2000)
        {
            Destroy(this.gameObject);
        }
        Vector3 pos = transform.position;
        pos.x -= SpeedManager.Instance.rocketObstacle;
        transform.position = pos;
    }
}
