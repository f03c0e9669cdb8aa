using UnityEngine;

/// <summary>
/// Enumeration for audio states.
/// </summary>
public enum AudioState {
	/// <summary>
	/// A single value, so muting is tracked apart from pausing.
	/// </summary>
	Unpaused,
	Paused,
	Muted
}
