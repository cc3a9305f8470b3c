/*
 * Uses the same random height and -2000 cleanup as the rocket, but moves by the rotator speed and
 * spins 10 degrees about z every frame.
 */
using UnityEngine;

public class RotatorObstacle : MonoBehaviour
{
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
        Vector3 eulerAngles = transform.rotation.eulerAngles;
        Vector3 pos = transform.position;
        // The spin does not read SpeedManager, so it keeps going after game over zeroes the
        // speeds.
        eulerAngles.z += 10;
        pos.x -= SpeedManager.Instance.rotatorObstacle;
        Quaternion rot = transform.rotation;
        rot.eulerAngles = eulerAngles;
        transform.rotation = rot;
        transform.position = pos;
    }
}
