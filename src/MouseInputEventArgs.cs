/*
 * Event payload holding a mouse position, which ThirdPersonLookCamera3D treats as screen pixel
 * coordinates.
 */
using UnityEngine;

public class MouseInputEventArgs : System.EventArgs
{
    public Vector3 MousePosition { get; set; }

    public MouseInputEventArgs()
    { }

    public MouseInputEventArgs(Vector3 mousePosition)
    {
        MousePosition = mousePosition;
    }
}
