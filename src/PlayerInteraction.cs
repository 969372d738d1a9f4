/*
 * On a left click, casts a ray from the main camera straight ahead, up to length units and only
 * against the layers in mask, then acts on the hit object by its tag. Keys are stored in a private
 * list and hidden, doors are given that list to try unlocking, tagged rigid bodies are pushed
 * along the view direction, and drawers are toggled. Nothing runs while the shared pause flag is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
    [SerializeField]
    private float length = 100f;

    public LayerMask mask;
    
    

    public GameObject drawer;
    private bool drawerIsOpen;
    /// <summary>
    /// Created in Start, this list holds each collected key once. The same list object is passed to
    /// DoorOpener.Unlock.
    /// </summary>
    private List<Key> keyList;

    // Start is called before the first frame update
    void Start()
    {
        keyList = new List<Key>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Main._instance.pause)
        {
            return;
        }
        // Draws the same ray the click cast uses in the editor's scene view every frame, for
        // visual checking.
        Debug.DrawRay(Camera.main.transform.position, Camera.main.transform.TransformDirection(Vector3.forward) * length, Color.red);
        if (Input.GetMouseButtonDown(0))
        {
            if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.TransformDirection(Vector3.forward), out RaycastHit hit, length, mask))
            {
                Debug.Log(hit.transform.name);
                
                // The tag checks are independent, but an object has one tag, so at most one branch
                // runs per click.
                if (hit.transform.tag == "Key")
                {
                    Debug.Log("Key collected");
                    Key k = hit.transform.GetComponent<Key>();
                    AddKeyToList(k);
                    // The key object is hidden after it is stored, so later rays no longer hit it.
                    // The list still holds its Key component and keyIndex.
                    k.gameObject.SetActive(false);
                    Main._instance.myUiManger.ShowKeyUI(k.keyIndex);
                }
                
                if (hit.transform.tag == "Door")
                {
                    Debug.Log("Try to unlock");
                    
                    DoorOpener d = hit.transform.GetComponent<DoorOpener>();
                    // With no keys the door is never asked, so the missing-key message comes
                    // straight from here; otherwise DoorOpener decides which message to show.
                    if (keyList.Count == 0)
                    {
                        Main._instance.myUiManger.ShowMissingKeyUI();
                    }
                    else
                    {
                        d.Unlock(keyList);
                    }
                }

                if (hit.transform.tag == "RigidBody")
                {
                    RigidBodyInteract r = hit.transform.GetComponent<RigidBodyInteract>();
                    if (r)
                    {
                        // Passes the camera's forward direction, which RigidBodyInteract scales by
                        // 10 and applies as an impulse.
                        r.AddForce(Camera.main.transform.TransformDirection(Vector3.forward));
                    }
                }
                
                if (hit.transform.tag == "Drawer")
                {
                    Drawer d = hit.transform.GetComponent<Drawer>();
                    if (d)
                    {
                        d.DrawerAction();
                    }
                }
            }
        }
    }

    public void AddKeyToList(Key k)
    {
        // Contains compares Key references, so the same key is stored only once.
        if (keyList.Contains(k))
        {
            return;
        }
        
        keyList.Add(k);
    }
}
