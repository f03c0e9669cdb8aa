/*
 * Drives a 2D enemy that chases and hits a player, using stats from EnemyConfig. Init stores the
 * target and starts a delay coroutine. OnUpdate does nothing until that delay ends, and also while
 * the enemy is dead or has no target. After the delay, each frame the enemy attacks if it is close
 * and its timer has reached Config.AttackRate; otherwise it moves toward the target. On death it
 * gives a player killer Config.XP and raises the static KilledEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BaseEnemy : BaseCharacter, IEnemy
{
    public static System.EventHandler KilledEvent;

    public EnemyConfig Config;
    protected SpriteRenderer _spriteRenderer;

    /// <summary>
    /// The getter reads Config.MaxHealth, or 0 without a Config, so OnStart's Health = MaxHealth
    /// takes the config value; the setter writes the base field, which this getter does not read.
    /// </summary>
    public override float MaxHealth
    {
        get
        {
            return (Config != null) ? Config.MaxHealth : 0;
        }
        set
        {
            base.MaxHealth = value; 
        }
    }

    protected Rigidbody2D _rigidBody;
    protected IPlayer _target;
    protected float _attackTimer;
    protected bool _isWaiting;

    protected override void OnStart()
    {
        base.OnStart();

        _spriteRenderer = GetComponent<SpriteRenderer>();
        if (Config != null && _spriteRenderer != null)
        {
            _spriteRenderer.sprite = Config.Visuals;
        }

        _rigidBody = GetComponent<Rigidbody2D>();
    }

    public virtual void Init(float numSeconds, IPlayer target)
    {
        _target = target;
        _isWaiting = true;
        StartCoroutine(WaitToMove(numSeconds));
    }

    IEnumerator WaitToMove(float numSeconds)
    {
        yield return new WaitForSeconds(numSeconds);
        _isWaiting = false;
    }

    void Update()
    {
        OnUpdate();
    }

    void FixedUpdate()
    {
        OnFixedUpdate();
    }

    protected virtual void OnUpdate()
    {
        if (!_isDead && !_isWaiting && _target != null)
        {
            // The timer grows on every active frame, moving included, and resets only in Attack,
            // so an enemy reaching range after a long walk can strike at once.
            _attackTimer += Time.deltaTime;

            Vector3 distance = (transform.position - _target.transform.position);
            // A squared distance below 1.5 means a real distance below about 1.22 units, since
            // sqrt(1.5) ≈ 1.22.
            float distanceSqr = distance.sqrMagnitude;

            // Are we within range?
            if (distanceSqr < 1.5f)
            {
                // Time to attack?
                if (_attackTimer >= Config.AttackRate)
                    Attack();
            }
            else
            {
                Move();
            }
        }
    }

    protected virtual void OnFixedUpdate()
    {

    }

    protected virtual void Move()
    {
        // Get the target direction.
        Vector3 direction = (transform.position - _target.transform.position);

        // Rotate to face the target.
        transform.rotation = Quaternion.LookRotation(direction, Vector3.forward);
        // Keeps only the z rotation so the sprite turns within the 2D plane.
        transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);

        // Move twards the target.
        Vector3 newPosition = Vector3.MoveTowards(_rigidBody.position, _target.transform.position, Config.MovementSpeed * Time.deltaTime);
        // MoveTowards limits each step to MovementSpeed × deltaTime, for example 4 × 0.02 s = 0.08
        // units, and stops at the target instead of passing it.
        _rigidBody.MovePosition(newPosition);
    }

    protected virtual void Attack()
    {
        // Resetting first makes the next hit wait a full AttackRate.
        _attackTimer = 0;
        _target.TakeDamage(this, Config.Damage);
    }

    protected override void OnKilledBy(ICharacter attacker)
    {
        base.OnKilledBy(attacker);

        // A player killer scores the enemy's XP.
        IPlayer player = attacker as IPlayer;
        if (player != null)
            player.Score += Config.XP;

        // KilledEvent is static, so one subscriber hears the death of every enemy.
        if (KilledEvent != null)
                KilledEvent(this, System.EventArgs.Empty);
        else
            Debug.Log("BaseEnemy: KilledEvent is null.");
    }

    /// <summary>
    /// Passing the current Health as the amount takes health to exactly zero, which triggers
    /// OnKilledBy.
    /// </summary>
    public virtual void Kill(ICharacter character)
    {
        // Through the damage path, so the server and single-death rules hold.
        TakeDamage(character, Health);
    }
}
