using UnityEngine;

/// <summary>
/// Interface for enemy characters.
/// </summary>
public interface IEnemy : ICharacter 
{
	/// <summary>
	/// Method for initializing the enemy.
	/// </summary>
	void Init(float seconds, IPlayer target);

	/// <summary>
	///  Method for killing this character. 
	/// </summary>
	void Kill(ICharacter killer);
}
