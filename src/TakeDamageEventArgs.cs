using System;
/// <summary>
/// TakeDamageEventArgs.cs 
/// This file contains the event data raised by damage based actions.
/// </summary>
public class TakeDamageEventArgs : EventArgs
{
    /// <summary>
    /// Amount of damage in this hit, paired with MaxHealth so a listener can scale a health bar
    /// without reading the character.
    /// </summary>
    public float DamageAmount { get; set; }
    public float MaxHealth { get; set; }


    /// <summary>
    /// Default Ctor
    /// </summary>
    public TakeDamageEventArgs() { }

    /// <summary>
    /// Param Ctor taking in damage amount and max health
    /// </summary>
    /// <param name="damageAmount"></param>
    /// <param name="maxHealth"></param>
    public TakeDamageEventArgs(float damageAmount, float maxHealth)
    {
        // Plain assignment: no clamping, so a negative amount or zero max health reaches listeners
        // unchanged.
        DamageAmount = damageAmount;
        MaxHealth = maxHealth;
    }
}
