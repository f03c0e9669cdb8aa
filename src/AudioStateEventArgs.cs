/*
 * Event payload holding one AudioState value, which can also be set after default construction.
 */
using UnityEngine;

public class AudioStateEventArgs : System.EventArgs
{
    public AudioState NewState { get; set; }

    public AudioStateEventArgs()
    { }

    public AudioStateEventArgs(AudioState newState)
    {
        NewState = newState;
    }

}
