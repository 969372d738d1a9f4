/*
 * Moves a character controller each frame from the horizontal and vertical input axes, relative to
 * the way it faces. Gravity is applied through a separately kept vertical velocity, which resets
 * whenever a sphere check at groundCheck finds ground. Nothing moves while the shared pause flag
 * is set.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController controller;

    public float speed = 12f;

    public Transform groundCheck;
    public LayerMask groundMask;

    public float gravity = -9.81f;
    public float groundDistance = 0.4f;

    private Vector3 velocity;
    private bool isGrounded;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Main._instance.pause)
        {
            return;
        }
        
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

        if (isGrounded && velocity.y < 0)
        {
            // A small downward value rather than zero keeps the controller pressed onto the ground
            // between frames, instead of letting the fall speed keep building.
            velocity.y = -2f;
        }
        
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        Vector3 move = transform.right * x + transform.forward * z;

        controller.Move(move * speed * Time.deltaTime);

        velocity.y += gravity * Time.deltaTime;
        
        // This second move adds the falling motion, and velocity keeps growing by gravity each
        // frame, so the fall speeds up over time.
        controller.Move(velocity * Time.deltaTime);
    }
}
