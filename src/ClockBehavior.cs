/*
 * Points an hour hand and a minute hand at the system time, using a coroutine started in Start
 * that waits one second and then sets both hands' angles, looping while the component stays
 * enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClockBehavior : MonoBehaviour
{
    public float RotationOffset = 90;
    
    public GameObject HourPointer;
    public GameObject MinutePointer;
    
    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(PointerRotation());
    }

    private IEnumerator PointerRotation()
    {
        while (this.enabled)
        {
            yield return new WaitForSeconds(1);

            // The hour hand makes one turn per twelve hours. At 3:30:00 the fraction is (3 +
            // 30/60) / 12 = 0.2917, so 105 degrees plus RotationOffset. Afternoon hours such as
            // 15:30 give 465 degrees, which points the same way.
            HourPointer.transform.localEulerAngles = new Vector3(-90, 0, RotationOffset + 360 * (((DateTime.Now.Hour + (DateTime.Now.Minute + DateTime.Now.Second / 60f) / 60f )) / 12));
            MinutePointer.transform.localEulerAngles = new Vector3(-90, 0, RotationOffset + 360 * (((DateTime.Now.Minute + DateTime.Now.Second / 60f) / 60f)));
        }
    }
}
