/*
 * Event payload holding one PlayerActions value in its Info property.
 */
using UnityEngine;

public class PlayerActionEventArgs : System.EventArgs
{
    public PlayerActions Info { get; set; }

    public PlayerActionEventArgs()
    { }

    public PlayerActionEventArgs(PlayerActions info)
    {
        Info = info;
    }
}
