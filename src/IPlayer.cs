/// <summary>
/// Inteface for a player class.
/// </summary>
public interface IPlayer : ICharacter {
	/// <summary>
	/// Gets the current lives of the player.
	/// </summary>
	int Lives { get; set; }

	/// <summary>
	/// Property for getting the maximum lives of the player.
	/// </summary>
	int MaxLives { get; set; }

	/// <summary>
	/// Property for getting the player's score.
	/// </summary>
	int Score {get; set;}

    /// <summary>
    /// Method for equippping or unequipping weapon.
    /// </summary>
    bool EquipWeapon(BaseWeapon weapon, bool isEquip);
}
