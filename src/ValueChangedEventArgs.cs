using System;

/// <summary>
/// ValueChangedEventArgs.cs 
/// This file contains the event data raised by UI elements.
/// </summary>
public class ValueChangedEventArgs : EventArgs
{
    /// <summary>
    /// Single new value of a changed UI element, passed as float whatever the control type.
    /// </summary>
    public float Value { get; set; }

    /// <summary>
    /// Default Ctor
    /// </summary>
    public ValueChangedEventArgs() { }

    /// <summary>
    /// Param Ctor taking in a value of type float.
    /// </summary>
    /// <param name="value"></param>
    public ValueChangedEventArgs(float value) => Value = value;
}
