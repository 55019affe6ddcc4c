using UnityEngine;

public class Rotate : MonoBehaviour
{
    Vector3 angle;

    void Start()
    {
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // Spins 100 degrees per second about Y, whatever the frame rate.
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }
}
