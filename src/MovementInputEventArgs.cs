/*
 * Event payload holding vertical and horizontal movement input as floats; the two-argument
 * constructor takes vertical first, then horizontal.
 */
using UnityEngine;

public class MovementInputEventArgs : System.EventArgs
{
    public float VerticalInput { get; set; }
    public float HorizontalInput { get; set; }
    public MovementInputEventArgs()
    { }

    public MovementInputEventArgs(float verticalInput, float horizontalInput)
    {
        VerticalInput = verticalInput;
        HorizontalInput = horizontalInput;
    }

}
