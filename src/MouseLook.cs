/*
 * Turns the view from mouse motion. Vertical motion pitches this transform, clamped to between
 * straight up and straight down, and horizontal motion yaws the player body. While the shared
 * pause flag is set, it skips looking and instead changes sensitivity in steps of 25 with the
 * keypad plus and minus keys.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public float mouseSensitivity = 100f;
    public Transform playerBody;

    private float xRotation;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Main._instance.pause)
        {
            if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                mouseSensitivity += 25;
            }
            
            if (Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                mouseSensitivity -= 25;
            }
            return;
        }
        
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Subtracting makes moving the mouse upward tilt the view up, because a positive X
        // rotation pitches downward.
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        playerBody.Rotate(Vector3.up * mouseX);
    }
}
