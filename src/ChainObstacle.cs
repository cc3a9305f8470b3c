/*
 * Places a chain obstacle at one of two heights at spawn. Each frame it spins and scrolls left by
 * the shared SpeedManager speed until it passes x -2000 and is destroyed.
 */
using UnityEngine;

public class ChainObstacle : MonoBehaviour
{
    void Start()
    {
        // The integer roll covers 0 to 100, so an even result (51 of 101 values) picks -465 and an
        // odd one picks 652.
        float var = Random.Range(0, 101) % 2 == 0 ? -465 : 652;
        Vector3 pos = transform.position;
        pos.y = var;
        transform.position = pos;
    }

    void Update()
    {
        if (transform.position.x < -2000)
        {
            Destroy(gameObject);
        }

        Vector3 rot = transform.rotation.eulerAngles;
        Vector3 pos = transform.position;

        // Spin direction follows the chosen height: lower chains turn +10 degrees per frame, upper
        // ones -10.
        if (transform.position.y == -465)
        {
            rot.z += 10f;
        }

        else
        { 
            rot.z -= 10f;
        }

        pos.x -= SpeedManager.Instance.chainObstacle;

        Quaternion quaternion = transform.rotation;
        quaternion.eulerAngles = rot;
        transform.rotation = quaternion;
        transform.position = pos;
    }
}
