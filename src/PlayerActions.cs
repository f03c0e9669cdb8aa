using System;
using UnityEngine;

/// <summary>
/// Enum representing the possible player actions that are triggered by keyboard commands.
/// </summary>
public enum PlayerActions {
	None,
	Fire1,
	Fire2,
	/// <summary>
	/// SpawnDone is also raised in code when the local player starts.
	/// </summary>
    SpawnDone,
	Pause,
    Unpause,
    Mute
}
