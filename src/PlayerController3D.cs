using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The player controller class for a 3d player.
/// </summary>
public class PlayerController3D: BasePlayerController
{
    /// <summary>
    /// Player's 3d model, used for rotating the player model.
    /// </summary>
    [SerializeField] protected Transform _playerModel;
    /// <summary>
    /// The player's animator.
    /// </summary>
    [SerializeField] protected Animator _animator;

    /// <summary>
    /// The camera's transform, used for camera relative movement.
    /// </summary>
    protected Transform _cameraLocation;
    /// <summary>
    /// The player's character controller.
    /// </summary>
    protected CharacterController _cc;

    /// <summary>
    /// A boolean flag representing whether the player's movement should be relative to 
    /// the player model orientation or the camera orientation.
    /// </summary>
    public bool PlayerRelativeControls = true;
    /// <summary>
    /// A float representing the speed at which the player model should turn to face the direction of
    /// movement.
    /// </summary>
    [SerializeField] protected float _turnSpeed = 5f;
    /// <summary>
    /// The player's movement vector.
    /// </summary>
    protected Vector3 _movementVector = Vector3.zero;
    /// <summary>
    /// The player's current state.
    /// </summary>
    protected PlayerState _crntState = PlayerState.Spawning;

    /// <summary>
    /// Enumeration representing the possible states that the player can be in.
    /// </summary>
    public enum PlayerState
    {
        Spawning,
        Alive,
        Attack,
        Dead
    }

    /// <summary>
    /// Unity's FixedUpdate method, which is called at delta tics every 0.02 seconds by default.
    /// This method allows for smoother movement calculations, when a physics object is involved.
    /// </summary>
    private void FixedUpdate() {
        //Move the player and update the animator.
        OnFixedUpdate();
    }

    /// <summary>
    /// Moves the player by the current movement vector and updates the animator. This method should be
    /// overridden if custom movement behaviour is required.
    /// </summary>
    protected virtual void OnFixedUpdate() {
        Move(_movementVector);
        // Either component may be absent; the animator is then left untouched.
        if (_animator != null && _cc != null){            
            var animSpeed = _cc.velocity.magnitude;
            if (_cc.isGrounded) {                
                _animator.SetBool("OnGround", true);                
            } else {
                _animator.SetBool("OnGround", false);
            }
            // Speeds below 1 are reported as 0 (0.6 becomes 0), so small residual velocity keeps
            // the Forward parameter at rest.
            if (animSpeed < 1f) animSpeed = 0f;
            _animator.SetFloat("Forward", animSpeed);
        }
    }

    /// <summary>
    /// Finds the camera, the character controller and the animator if they are not set.
    /// </summary>
    protected override void OnAwake() {        
        //Find the camera to use.
        if (_cameraLocation == null) {
            // Needs an object tagged MainCamera; otherwise the lookup returns null and reading
            // transform throws.
            _cameraLocation = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }

        //Get player's character controller.
        if (_cc == null) _cc = GetComponent<CharacterController>();

        //Get the animator if it exists.
        if (_animator == null){
            _animator = GetComponent<Animator>();
        }   
    }

    /// <summary>
    /// Unity's local player callback, which will always trigger at startup for the local, or message controller.
    /// Used to initialize a player controller thats a local controller.
    /// </summary>
    public override void OnStartLocalPlayer(){
        base.OnStartLocalPlayer();

        //Start the game if this is a single player scene.
        if (BaseInputManager.ActionEvent != null)
            BaseInputManager.ActionEvent(this, new PlayerActionEventArgs(PlayerActions.SpawnDone));

    }

    /// <summary>
    /// With [Server], UNet runs the body only on the server, so pickups and health are applied
    /// there alone.
    /// </summary>
    [Server]
    void OnTriggerEnter(Collider other)
    {
        //We have not started yet, do no process events.
        if (_crntState == PlayerState.Dead || _crntState == PlayerState.Spawning) return;

        if (other.tag == Pickup.Tag) {
            Pickup pickup = other.transform.GetComponent<Pickup>();
                if (pickup != null && pickup.IsActive) {
                PickupType pickupType = pickup.Config.PType;
                switch (pickupType) {
                    case PickupType.Health:
                        // A health pickup is consumed only when it changes health: Health 80,
                        // Amount 30, MaxHealth 100 gives 100. At full health the pickup stays.
                        if (Health < MaxHealth) {
                            Health = Mathf.Min(Health + pickup.Config.Amount, MaxHealth);
                            Debug.LogFormat("Health is now {0}.", Health);
                            pickup.OnInteract();
                        }
                        break;
                    // Both are used up only when they change something, as Health is.
                    case PickupType.Ammo:
                        ProjectileWeapon3D weapon = _crntWeapon as ProjectileWeapon3D;
                        if (weapon != null && weapon.Reload((int)pickup.Config.Amount)) {
                            Debug.LogFormat("Ammo is now {0}.", weapon.GetAmmoState().x);
                            pickup.OnInteract();
                        }
                        break;
                    case PickupType.Life:
                        if (Lives < MaxLives) {
                            Lives = Mathf.Min(Lives + (int)pickup.Config.Amount, MaxLives);
                            Debug.LogFormat("Lives are now {0}.", Lives);
                            pickup.OnInteract();
                        }
                        break;
                    // None pickups are ignored here.
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A method that should trigger when the player's movement should change. This method should
    /// set the player's movement vector.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="args">The movement input to use for this player, from -1.0f to 1.0f.</param>
    protected override void OnMovementInput(object sender, MovementInputEventArgs args) {
        // While spawning or dead, or with null args, the vector is zeroed so no stale input keeps
        // the player moving.
        if (_crntState != PlayerState.Spawning && 
            _crntState != PlayerState.Dead && args != null) {
            var playerCameraForward = Vector3.zero;
            var playerCameraRight = Vector3.zero;
            if (PlayerRelativeControls) {                
                playerCameraForward = _playerModel.forward;
                playerCameraRight = _playerModel.right;
            } else {
                playerCameraForward = _cameraLocation.forward;
                playerCameraRight = _cameraLocation.right;
            }
            // Flattening before normalizing keeps a tilted view from slowing movement: forward (0,
            // 0.6, 0.8) becomes (0, 0, 1).
            playerCameraForward.y = 0;
            playerCameraForward.Normalize();
            playerCameraRight.y = 0;
            playerCameraRight.Normalize();            
            // Full diagonal input gives a length of about 1.41, not 1.
            _movementVector = playerCameraForward * args.VerticalInput + playerCameraRight * args.HorizontalInput;
        } else {
            _movementVector = Vector3.zero;
        }
    }

    protected override void OnAction(object sender, PlayerActionEventArgs e) {
        switch (_crntState) {
            case PlayerState.Spawning:
                // Only SpawnDone leaves Spawning. The position recorded here is the respawn point
                // used in OnKilledBy.
                if(e.Info == PlayerActions.SpawnDone){
                    _crntState = PlayerState.Alive;
                    Debug.Log("Player: Spawn done");

                    _startLoc = this.transform.position;

                    //Start the game here, if this is a single player game.
                    if (isServer && WaveShooterManager3D.StartGameEvent != null) {
                        // Raised only by the server instance.
                        WaveShooterManager3D.StartGameEvent(this, EventArgs.Empty);
                    }
                }
                break;
            case PlayerState.Alive:
                if (e.Info == PlayerActions.Fire1) {
                    // Input in the Attack state is not handled by this switch.
                    if (canAttack()) CmdAttack();
                }
                break;
            case PlayerState.Dead:
                if (e.Info == PlayerActions.Fire1) {
                }
                break;
        }           
    }

    protected override void OnKilledBy(ICharacter attacker){
        base.OnKilledBy(attacker); //Base method does all the processing for respawning at the start point.

        //Custom reloading, placed here so variables like ammo can be reset.
        if (Lives > 0) { //Player still has lives.
            // Runs after the base handler, so Lives reflects its result; at 0 lives position,
            // health and ammo are left as they are.
            transform.position = _startLoc;
            Health = MaxHealth;

            //Adds rest of the ammo.
            if (_crntWeapon != null) {
                ProjectileWeapon3D weapon = _crntWeapon as ProjectileWeapon3D;
                // Only projectile weapons are refilled; the int cast truncates a fractional
                // MaxAmmo.
                if (weapon != null)
                    weapon.Reload((int)weapon.MaxAmmo);
            }
        }
    }

    /// <summary>
    /// Method to trigger attack on server.
    /// </summary>
    [Command]
    protected override void CmdAttack()
    {
        // As a Command this runs on the server; the timer restarts before the weapon fires.
        _attackTimer = 0.0f;
        _crntWeapon.OnAttack();
    }

    /// <summary>
    /// Update movement behaviour based on input.
    /// </summary>
    protected virtual void Move(Vector3 Movement) {
        // Dead zone of 0.1 on x or z; y is ignored when deciding to move.
        if (Movement.x > 0.1f || Movement.x < -0.1f || Movement.z > 0.1f || Movement.z < -0.1f) {
            // This y is also scaled by _moveSpeed, so with _moveSpeed 5 the player drops at 49
            // units/s while moving but 9.8 when idle.
            Movement.y = -9.8f; //Add gravity hack.
            _cc.Move(Movement * _moveSpeed * Time.deltaTime);

            //Turn on spot.
            Movement.y = 0.0f; //Remove gravity effect on rotation.
            // Zeroed y keeps LookRotation horizontal. Lerp factor is _turnSpeed * deltaTime, e.g.
            // 5 * 0.02 = 0.1 per fixed step.
            _playerModel.transform.rotation = Quaternion.Lerp(_playerModel.transform.rotation,
                Quaternion.LookRotation(Movement), _turnSpeed * Time.deltaTime);
        } else if (!_cc.isGrounded){ //apply gravity.
            // Constant fall speed, not acceleration, applied only when airborne and idle.
            _cc.Move(new Vector3(0.0f, -9.8f, 0.0f) * Time.deltaTime);
        }
    }

    [ClientRpc]
    public virtual void RpcReceiveDamage() {
        // Runs on every client so each UI shows this player's health.
        if (BasePlayerController.HealthChangedEvent != null)
            BasePlayerController.HealthChangedEvent(this, new PlayerStatChangedEventArgs(_health, MaxHealth));
    }

    public override void TakeDamage(ICharacter attacker, float amount) {
        base.TakeDamage(attacker, amount);

        //Send client rpc if this is a server.
        if (!isServer) return;
        // Clients return above, so only the server sends the RPC.
        RpcReceiveDamage();


    }

    [Command]
    public virtual void CmdSendChatMessage(string message) {
        //Broadcast to other clients.
        WaveShooterManager3D.Instance.BroadcastChatMessage(this, message);
    }

    [ClientRpc]
    public virtual void RpcReceiveChatMessage(string message) {
        //Update the UI with the chat message.
        UIManager.Instance.ReceiveChatMessage(message);
    }
}
