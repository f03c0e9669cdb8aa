using UnityEngine;

/// <summary>
/// Interface for any character that the player controls, or interacts with.
/// </summary>
public interface ICharacter 
{
	/// <summary>
	/// Gets the currently health of the character. A value of 0 or less kills the player for
    /// the default implementation.
	/// </summary>
	float Health { get; set;}

    /// <summary>
    /// Gets the maximum health for the character. Used in resetting the player back to full health upon spawn.
    /// </summary>
    float MaxHealth { get; set; }

	/// <summary>
	/// Method called to have this player take damage from another source.
	/// </summary>
	void TakeDamage(ICharacter attacker, float amount);

    /// <summary>
    /// Gets the transform of this player.
    /// </summary>
    Transform transform { get; }
}
