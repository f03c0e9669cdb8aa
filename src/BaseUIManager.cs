using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for handling the default UI behaviour for a game. This includes the events to receive
/// from the player controllers, and the initialization code for UI elements.
/// </summary>
public partial class BaseUIManager : MonoBehaviour 
{
    private void Start() {
        OnStart();
    }

    /// <summary>
    /// Handlers attach to static events on BasePlayerController, so stat changes from every player
    /// controller reach this manager.
    /// </summary>
    protected virtual void OnStart() {            
        BasePlayerController.HealthChangedEvent += OnPlayerHealthChanged;
        BasePlayerController.LivesChangedEvent += OnLivesChanged;
        BasePlayerController.ScoreChangedEvent += OnScoreChanged;
    }
}
