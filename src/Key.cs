using UnityEngine;

/// <summary>
/// keyIndex must equal the door's keyIndex. Values 1 to 3 select the UI colour.
/// </summary>
public class Key : MonoBehaviour
{
    public int keyIndex = -1;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
