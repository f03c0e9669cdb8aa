/*
 * Shared health and damage handling for networked characters. OnStart fills Health from MaxHealth,
 * which subclasses may override, and looks up an AudioSource if none was assigned. TakeDamage acts
 * only on the server. It lowers health without going below zero, plays the impact sound and calls
 * OnKilledBy when health reaches zero. OnKilledBy sets the dead flag, which stops any further
 * damage.
 */
using UnityEngine;

public class BaseCharacter : UnityEngine.Networking.NetworkBehaviour, ICharacter
{
    public AudioSource SFXSource;
    public AudioClip ImpactSound;

    [SerializeField]
    protected float _maxHealth;
    public virtual float Health { get; set; }
    public virtual float MaxHealth
    {
        get
        {
            return _maxHealth;
        }

        set
        {
            _maxHealth = value;
        }
    }

    protected bool _isDead;

	void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
        Health = MaxHealth;

        if (SFXSource == null)
            SFXSource = GetComponent<AudioSource>();
    }

    public virtual void TakeDamage(ICharacter attacker, float amount)
    {
        // Only process on server.
        if (!isServer)
            return;

        // Prevent multiple deaths.
        if (!_isDead)
        {
            // Example: Health 10 taking 15 ends at 0 rather than -5, and the check below then
            // triggers the death.
            Health = Mathf.Max(Health - amount, 0);
            Debug.LogFormat("Target {0} took {1} damage.", this.gameObject.name, amount);

            if (SFXSource != null && ImpactSound != null)
                SFXSource.PlayOneShot(ImpactSound);

            if (Health <= 0)
            {
                OnKilledBy(attacker);
            }
        }
    }

    protected virtual void OnKilledBy(ICharacter attacker)
    {
        _isDead = true;

        Debug.Log(gameObject.name + " event: OnKilledBy");
    }

    Transform ICharacter.transform {
        get => base.transform;
    }
}
