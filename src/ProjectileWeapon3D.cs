using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// ProjectileWeapon3D.cs 
/// This class handles spawning projectiles upon firing within the 3D environment.
/// </summary>
public class ProjectileWeapon3D : BaseWeapon
{
    #region FIELDS

    [Header("Firing Properties", order = 0)]
    /// <summary>
    /// Our default projectile of a weapon instance.
    /// </summary>
    public GameObject ProjectilePrefab;
    /// <summary>
    /// Attach a weapon clip to play when fire is attempted but there is no ammo.
    /// </summary>
    [Tooltip("This clip is played when the weapon is fired but there is no available ammo.")]
    public AudioClip NoAmmoSound;

    protected GameObject _plr;
    /// <summary>
    /// Speed at which a fired projectile instance will travel.
    /// </summary>
    public float MuzzleVelocity = 5.0f;
    /// <summary>
    /// Delay between attempted shots.
    /// </summary>
    public float FiringTime = 5.0f;
    /// <summary>
    /// Point of a weapons muzzle.
    /// </summary>
    public float FiringPointOffset = 0.3f;
    /// <summary>
    /// Total ammo upon spawning.
    /// </summary>
    public float MaxAmmo = 12f; //default mag size

    [Header("Accuracy Properties")]
    public bool SimulateInaccuracy = true;
    /// <summary>
    /// Maxium inaccuracy range.
    /// </summary>
    public Vector2 InaccuracyMax = new Vector2(2.0f, 4.0f);
    /// <summary>
    /// Minimum Inaccuracy range.
    /// </summary>
    public Vector2 InaccuracyMin = new Vector2(0.2f, 0.4f);

    /// <summary>
    /// Replaced by MaxAmmo in OnStart.
    /// </summary>
    protected float _crntAmmo = 12;
    protected bool _firing = false;
    protected float timeFiring = 0.0f;
    #endregion
    #region METHODS
    protected override void OnStart() //called by BaseWeapons, next to be called in the heirarchy.
    {
        base.OnStart();
        // The owner is the object at the root of the weapon's hierarchy, the character holding it,
        // found once at start.
        _plr = transform.root.gameObject;
        // Ammo is float to match MaxAmmo; it moves by one per shot.
        _crntAmmo = MaxAmmo;
    }

    void FixedUpdate()
    {
        OnFixedUpdate();
    }

    protected virtual void OnFixedUpdate()
    {
        if (_firing)
        {
            // Time.deltaTime inside FixedUpdate gives the fixed step, so this adds up the time
            // since the last shot.
            timeFiring += Time.deltaTime;
        }
        // Once more than FiringTime has passed the weapon may fire again; with the default of 5
        // that is one shot per 5 seconds.
        if (timeFiring > FiringTime)
        {
            _firing = false;
        }
    }


    public override void OnAttack()
    {
        // Ammo is spent before firing, so a missing prefab still costs a round.
        if (!_firing && _crntAmmo > 0)
        {
            _firing = true;
            _crntAmmo--;
            timeFiring = 0;
            FireProjectile(ProjectilePrefab, MuzzleVelocity);
        }
        else if (_crntAmmo <= 0)
        {
            // Played only when the ammo is out, not while the weapon is cooling down.
            if (_audioSrc != null && NoAmmoSound != null)
                _audioSrc.PlayOneShot(NoAmmoSound);
        }
    }

    protected virtual void FireProjectile(GameObject projectile, float speed)
    {
        // The muzzle point is taken before the spread rotation below, so it stays straight ahead
        // of the weapon.
        Vector3 firingPoint = transform.position + transform.forward * FiringPointOffset;

        if (projectile != null)
        {
            //Instantiate new projectile
            GameObject newProjectile = Instantiate(projectile);
            //Set up projectile
            BaseProjectile3D p = newProjectile.GetComponent<BaseProjectile3D>();
            if (p != null)
            {
                // The owner is the holder's ICharacter, or null if it has none; range and damage
                // come from the weapon's own stats.
                p.SetUpProjectile(Range, Damage, _plr.GetComponent<ICharacter>()); //Pass in range, damage taken from the weapon
                // and our projectiles owner, in this case, the player.
            }

            // Resets the weapon to facing straight ahead before each shot, so spread does not
            // build up over shots.
            transform.localRotation = Quaternion.identity;
            if (SimulateInaccuracy)
            {
                //Add some spread
                float xAngle = Random.Range(InaccuracyMin.x, InaccuracyMax.x);
                // Y of the Min and Max vectors is used for the second angle, e.g. defaults give
                // 0.2 to 4 degrees and 0.4 to 4 degrees, always positive.
                float zAngle = Random.Range(InaccuracyMin.y, InaccuracyMax.y);
                //Rotate
                transform.Rotate(xAngle, zAngle, 0);
            }
            //Set projectile location and rotation            
            newProjectile.transform.position = firingPoint;
            // The weapon's world rotation, so the projectile points along its velocity.
            newProjectile.transform.rotation = transform.rotation;
            if (_audioSrc != null && _attackSound != null)
                _audioSrc.PlayOneShot(_attackSound);


            Rigidbody rb = newProjectile.GetComponent<Rigidbody>();
            //Assign velocity to projectile
            if (rb != null)
            {
                // Speed is along the weapon's forward after spread, e.g. 5 units per second by
                // default.
                rb.velocity = transform.forward * speed;
            }
            //Add new projectile to game
            NetworkServer.Spawn(newProjectile);
        }
    }

    public Vector2 GetAmmoState()
    {
        // X is current ammo and Y the magazine size, for display.
        return new Vector2(_crntAmmo, MaxAmmo);
    }

    public bool Reload(int amt)
    {
        // Returns false at full ammo so the caller can leave the ammo pickup in place.
        if (_crntAmmo < MaxAmmo)
        {
            _crntAmmo += amt;
            // Clamps overflow, e.g. 10 of 12 plus 5 gives 12.
            if (_crntAmmo > MaxAmmo)
                _crntAmmo = MaxAmmo;
            return true;
        }
        else
            return false;
    }
    #endregion
}
