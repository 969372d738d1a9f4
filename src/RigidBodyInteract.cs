using UnityEngine;

public class RigidBodyInteract : MonoBehaviour
{
    private Rigidbody rigidbody;
    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    public void AddForce(Vector3 dir)
    {
        // The unit direction times 10 gives an impulse of 10. A Rigidbody must be on the same
        // object.
        rigidbody.AddForce(dir * 10f, ForceMode.Impulse);
    }
}
