using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// BasePlayerController.cs
/// This class holds the player's stats (health, lives, score), its weapon and attack timer, and
/// connects the local player to this machine's input.
/// </summary>
public class BasePlayerController : BaseCharacter, IPlayer
{
    #region FIELDS
    /// <summary>
    /// Static and shared by all players; the changed player is the sender. Fields rather than
    /// events, so other classes can raise them too.
    /// </summary>
    public static System.EventHandler<PlayerStatChangedEventArgs> HealthChangedEvent, LivesChangedEvent;

    /// <summary>
    /// Raised with the new score.
    /// </summary>
    public static System.EventHandler<ValueChangedEventArgs> ScoreChangedEvent;

    /// <summary>
    /// PlayerKilledEvent is raised on each death; GameOverEvent when no lives are left.
    /// </summary>
    public static System.EventHandler PlayerKilledEvent, GameOverEvent;

    /// <summary>
    /// Backs Health.
    /// </summary>
    protected float _health;

    /// <summary>
    /// Lives left and the most lives the player can have, set in the scene.
    /// </summary>
    [SerializeField]
    protected int _lives;
    [SerializeField]
    protected int _maxLives;

    /// <summary>
    /// Backs Score.
    /// </summary>
    protected int _score;

    /// <summary>
    /// Movement speed, used by subclasses when moving the player.
    /// </summary>
    [SerializeField]
    protected float _moveSpeed;

    /// <summary>
    /// The point the player returns to after losing a life.
    /// </summary>
    protected Vector3 _startLoc;

    /// <summary>
    /// The equipped weapon; null when none is equipped.
    /// </summary>
    [SerializeField]
    protected BaseWeapon _crntWeapon;

    /// <summary>
    /// Seconds since the last attack; CmdAttack resets it.
    /// </summary>
    protected float _attackTimer;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Setting it raises HealthChangedEvent with the new value and MaxHealth.
    /// </summary>
    public override float Health
    {
        get
        {
            return _health;
        }
        set
        {
            _health = value;
            if (HealthChangedEvent != null)
                HealthChangedEvent(this, new PlayerStatChangedEventArgs(value, MaxHealth));
        }
    }

    /// <summary>
    /// Setting it raises LivesChangedEvent with the new value and MaxLives.
    /// </summary>
    public virtual int Lives
    {
        get
        {
            return _lives;
        }
        set
        {
            _lives = value;
            if (LivesChangedEvent != null)
                LivesChangedEvent(this, new PlayerStatChangedEventArgs(value, MaxLives));
        }
    }

    /// <summary>
    /// The most lives the player can have.
    /// </summary>
    public virtual int MaxLives
    {
        get
        {
            return _maxLives;
        }
        set
        {
            _maxLives = value;
        }
    }

    /// <summary>
    /// Setting it raises ScoreChangedEvent with the new value.
    /// </summary>
    public virtual int Score
    {
        get
        {
            return _score;
        }
        set
        {
            _score = value;
            if (ScoreChangedEvent != null)
                ScoreChangedEvent(this, new ValueChangedEventArgs(value));
        }
    }
    #endregion

    #region METHODS
    private void Awake()
    {
        OnAwake();
    }

    private void Update()
    {
        OnUpdate();
    }

    /// <summary>
    /// Does nothing by default; subclasses find their components here.
    /// </summary>
    protected virtual void OnAwake() { }

    /// <summary>
    /// Counts the time since the last attack.
    /// </summary>
    protected virtual void OnUpdate()
    {
        _attackTimer += Time.deltaTime;
    }

    /// <summary>
    /// UNet's callback for the local player: only the local player answers this machine's input.
    /// </summary>
    public override void OnStartLocalPlayer()
    {
        base.OnStartLocalPlayer();

        BaseInputManager.MovementInputEvent += OnMovementInput;
        BaseInputManager.ActionEvent += OnAction;
    }

    /// <summary>
    /// Unsubscribe from the input events.
    /// </summary>
    protected virtual void OnDestroy()
    {
        // The events are static, so without this a destroyed player would keep receiving them.
        BaseInputManager.MovementInputEvent -= OnMovementInput;
        BaseInputManager.ActionEvent -= OnAction;
    }

    /// <summary>
    /// Does nothing by default; subclasses move the player here.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="args">The movement input.</param>
    protected virtual void OnMovementInput(object sender, MovementInputEventArgs args) { }

    /// <summary>
    /// Does nothing by default; subclasses handle the player's actions here.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The action.</param>
    protected virtual void OnAction(object sender, PlayerActionEventArgs e) { }

    /// <summary>
    /// Does nothing by default; subclasses attack with the current weapon and reset the timer.
    /// </summary>
    [Command]
    protected virtual void CmdAttack() { }

    /// <summary>
    /// True when a weapon is equipped and its AttackRate has passed since the last attack.
    /// </summary>
    protected virtual bool canAttack()
    {
        return _crntWeapon != null && _attackTimer >= _crntWeapon.AttackRate;
    }

    /// <summary>
    /// Equipping makes weapon the current one; unequipping the current weapon clears it.
    /// </summary>
    /// <param name="weapon">The weapon to equip or unequip.</param>
    /// <param name="isEquip">True to equip, false to unequip.</param>
    /// <returns>Whether the current weapon changed.</returns>
    public virtual bool EquipWeapon(BaseWeapon weapon, bool isEquip)
    {
        if (weapon == null)
            return false;

        if (isEquip)
        {
            if (weapon != _crntWeapon)
            {
                _crntWeapon = weapon;
                return true;
            }
        }
        else if (weapon == _crntWeapon)
        {
            _crntWeapon = null;
            return true;
        }

        return false;
    }

    /// <summary>
    /// One life is lost; with lives left the player is alive again, otherwise the game is over.
    /// </summary>
    /// <param name="attacker">The character that killed the player.</param>
    protected override void OnKilledBy(ICharacter attacker)
    {
        base.OnKilledBy(attacker);

        // Through the property, so the HUD hears of it.
        Lives--;

        if (PlayerKilledEvent != null)
            PlayerKilledEvent(this, System.EventArgs.Empty);

        if (Lives > 0)
        {
            // Alive again, so damage is taken after the subclass respawns the player.
            _isDead = false;
        }
        else
        {
            if (GameOverEvent != null)
                GameOverEvent(this, System.EventArgs.Empty);
        }
    }
    #endregion
}
