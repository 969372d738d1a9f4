/*
 * Opens a door from a list of collected keys. If any key's keyIndex equals this door's keyIndex,
 * it clears locked, sets the door animator's Open flag and shows that door's message through the
 * shared UI manager; otherwise it shows the missing-key message.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorOpener : MonoBehaviour
{
    public GameObject doorRotator;
    public bool locked = true;
    public int keyIndex = -1;
    
    public GameObject missingKeyUI;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void Unlock(List<Key> keyList)
    {
        Debug.Log(keyIndex);
        bool keyFound = false;
        // Each matching key in the list repeats the open steps, so the door is only reported
        // missing a key when none match.
        foreach (Key k in keyList)
        {
            if (k.keyIndex == keyIndex)
            {
                keyFound = true;
                locked = false;
                doorRotator.GetComponent<Animator>().SetBool("Open", true);
                Main._instance.myUiManger.ShowDoorUI(k.keyIndex);
            }
        }

        if (!keyFound)
        {
            Main._instance.myUiManger.ShowMissingKeyUI();
        }
    }
}
