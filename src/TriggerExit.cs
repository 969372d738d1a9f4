/*
 * When an object tagged Player enters this trigger, shows the end message and destroys this
 * object, so it fires only once.
 */
using UnityEngine;

public class TriggerExit : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Main._instance.myUiManger.ShowEndUI();
            Destroy(gameObject);
        }
    }
}
