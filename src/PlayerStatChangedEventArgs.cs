using System;

/// <summary>
/// PlayerStatChangedEventArgs.cs 
/// This file contains the event data raised by stat based actions.
/// </summary>
public class PlayerStatChangedEventArgs : EventArgs
{
    /// <summary>
    /// Current and MaxValue travel together so a listener can compute a fraction, e.g. 30 of 120
    /// gives 0.25.
    /// </summary>
    public float Current { get; set; }
    public float MaxValue { get; set; }

    /// <summary>
    /// Default Ctor
    /// </summary>
    public PlayerStatChangedEventArgs() { }

    /// <summary>
    /// Param Ctor that takes in the current stat value and the max stat value
    /// </summary>
    /// <param name="current"></param>
    /// <param name="maxValue"></param>
    public PlayerStatChangedEventArgs(float current, float maxValue)
    {
        // Values are stored as given; nothing here keeps Current within 0 to MaxValue.
        Current = current;
        MaxValue = maxValue;

    }
}
