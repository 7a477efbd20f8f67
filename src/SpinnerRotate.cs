using System;
using UnityEngine;

/// <summary>
/// Steps a spinner through Segments fixed angles, one step every 0.1 s of wall-clock time rather
/// than frame time.
/// </summary>
public class SpinnerRotate : MonoBehaviour
{

    public int Segments = 12;
    private int interval;
    private int rotation;
    private DateTime nextFrame;


    private void Start()
    {
        // Integer division: 12 segments give 30 degrees per step, while 7 would give 51.
        this.interval = 360 / this.Segments;
    }

    private void Update()
    {
        if (DateTime.Now >= this.nextFrame)
        {
            // Go to next frame. 
            this.nextFrame = DateTime.Now.AddSeconds(0.1);
            // nextFrame starts at DateTime's minimum, so the first Update steps at once; rotation
            // wraps back to 0 after Segments - 1.
            this.rotation = (this.rotation + 1) % this.Segments;
            this.transform.localRotation = Quaternion.AngleAxis(this.rotation * this.interval, Vector3.back);
        }
    }
}
