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

    /// <summary>
    /// Unsubscribe from the player stat events.
    /// </summary>
    protected virtual void OnDestroy()
    {
        // The events are static, so without this a destroyed manager would keep receiving them.
        BasePlayerController.HealthChangedEvent -= OnPlayerHealthChanged;
        BasePlayerController.LivesChangedEvent -= OnLivesChanged;
        BasePlayerController.ScoreChangedEvent -= OnScoreChanged;
    }

    /// <summary>
    /// Does nothing by default; subclasses show the player's health.
    /// </summary>
    /// <param name="sender">The object which raised the event.</param>
    /// <param name="e">The current and max health.</param>
    protected virtual void OnPlayerHealthChanged(object sender, PlayerStatChangedEventArgs e)
    {
    }

    /// <summary>
    /// Does nothing by default; subclasses show the player's lives.
    /// </summary>
    /// <param name="sender">The object which raised the event.</param>
    /// <param name="e">The current and max lives.</param>
    protected virtual void OnLivesChanged(object sender, PlayerStatChangedEventArgs e)
    {
    }

    /// <summary>
    /// Does nothing by default; subclasses show the score.
    /// </summary>
    /// <param name="sender">The object which raised the event.</param>
    /// <param name="e">The new score.</param>
    protected virtual void OnScoreChanged(object sender, ValueChangedEventArgs e)
    {
    }
}
