using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float X;
    public float Y;
    public float Z;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Adds X, Y and Z degrees every frame with no deltaTime scaling, so the turn rate per
        // second follows the frame rate.
        transform.Rotate(new Vector3(X, Y, Z));
    }
}
