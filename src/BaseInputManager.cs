using UnityEngine;

/// <summary>
/// BaseInputManager.cs
/// This class reads Unity's input each frame and raises it as static events.
/// </summary>
public class BaseInputManager : MonoBehaviour
{
    #region FIELDS
    /// <summary>
    /// Static and shared; raised for Fire1, Fire2, Pause, Unpause and Mute, and by other classes
    /// for SpawnDone.
    /// </summary>
    public static System.EventHandler<PlayerActionEventArgs> ActionEvent;

    /// <summary>
    /// Raised every frame with the mouse position.
    /// </summary>
    public static System.EventHandler<MouseInputEventArgs> MouseInputEvent;

    /// <summary>
    /// Raised every frame with the vertical and horizontal axes.
    /// </summary>
    public static System.EventHandler<MovementInputEventArgs> MovementInputEvent;

    /// <summary>
    /// Whether the game is paused; the pause key alternates it.
    /// </summary>
    private bool _isPaused = false;
    #endregion

    #region METHODS
    private void Update()
    {
        OnUpdate();
    }

    /// <summary>
    /// Reads the input and raises the events.
    /// </summary>
    protected virtual void OnUpdate()
    {
        // Checked because raising an event with no subscribers would throw.
        if (MovementInputEvent != null)
            MovementInputEvent(this, new MovementInputEventArgs(Input.GetAxis("Vertical"), Input.GetAxis("Horizontal")));

        if (MouseInputEvent != null)
            MouseInputEvent(this, new MouseInputEventArgs(Input.mousePosition));

        if (Input.GetButtonDown("Fire1"))
        {
            if (ActionEvent != null)
                ActionEvent(this, new PlayerActionEventArgs(PlayerActions.Fire1));
        }

        if (Input.GetButtonDown("Fire2"))
        {
            if (ActionEvent != null)
                ActionEvent(this, new PlayerActionEventArgs(PlayerActions.Fire2));
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            _isPaused = !_isPaused;
            // A paused game runs at a time scale of 0.
            Time.timeScale = _isPaused ? 0f : 1f;

            if (ActionEvent != null)
                ActionEvent(this, new PlayerActionEventArgs(_isPaused ? PlayerActions.Pause : PlayerActions.Unpause));
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            if (ActionEvent != null)
                ActionEvent(this, new PlayerActionEventArgs(PlayerActions.Mute));
        }
    }
    #endregion
}
