using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// BaseProjectile3D.cs 
/// This class handles all actions pertaining to a base/default 3D projectile.
/// </summary>
[RequireComponent(typeof(SphereCollider), typeof(Rigidbody))]
public class BaseProjectile3D : NetworkBehaviour
{
    #region FIELDS
    [Header("Projectile Properties", order = 0)]
    /// <summary>
    /// Prefab to instantiate when the projectile makes contact.
    /// </summary>
    public GameObject ImpactPrefab;
    #endregion
    #region PROTECTED CLASS MEMBERS
    /// <summary>
    /// Point from where projectile is fired.
    /// </summary>
    protected Vector3 _firingPoint;
    /// <summary>
    /// The object who fired our projectile.
    /// </summary>
    protected ICharacter _owner;
    /// <summary>
    /// Attack Range Limit.
    /// </summary>
    protected float _range = 10.0f;
    /// <summary>
    /// Attack Damage Limit.
    /// </summary>
    protected float _dmg = 1.0f;
    #endregion
    #region MONOBEHAVIOR METHODS
    // Start is called before the first frame update
    void Start()
    {
        OnStart();
    }

    /// <summary>
    /// Any overriding classes will need to call base.OnStart()
    /// to ensure the firing point is properly set.
    /// </summary>
    protected virtual void OnStart()
    {
        _firingPoint = transform.position;
    }

    /// <summary>
    /// Unity calls this on every peer that simulates the physics; the isServer check keeps damage
    /// and despawn server only.
    /// </summary>
    protected void OnCollisionEnter(Collision collision)
    {
        // collisions are only handled on the server
        if (!isServer)
            return;

        // Subclasses change collision behaviour by overriding DoCollisionEnter, so the server
        // check above always applies.
        DoCollisionEnter(collision);
    }

    protected virtual void DoCollisionEnter(Collision collision)
    {
        // Only objects with a BaseCharacter take damage; anything else just ends the projectile.
        BaseCharacter character = collision.collider.GetComponent<BaseCharacter>(); //store the object we hit
        if (character != null)              //see it if has the hit player controller instance
        {
            character.TakeDamage(_owner, _dmg);            //Inflict damage upon that character            
            //Instantiate a little impact prefab if one is attached.
            if (ImpactPrefab != null)
            {
                GameObject impactGO = Instantiate(ImpactPrefab);
                // Placed at the point of the hit surface nearest the projectile, not at the
                // projectile's centre.
                impactGO.transform.position = collision.collider.ClosestPoint(transform.position);
                // Timed on the effect itself, since this projectile is despawned just below.
                Destroy(impactGO, 0.7f);
            }
        }
        // Runs whether or not a character was hit, so every server side collision ends the
        // projectile.
        NetworkServer.Destroy(gameObject);
    }

    protected virtual IEnumerator DestroyImpactGO(GameObject go)
    {
        // Impact effects live 0.7 seconds.
        yield return new WaitForSeconds(0.7f);
        // The effect may already have been destroyed elsewhere during the wait.
        if (go != null)
            Destroy(go);
    }

    // Update is called once per frame
    void Update()
    {
        OnUpdate();
    }
    /// <summary>
    /// Check for max range limit.
    /// </summary>
    protected virtual void OnUpdate()
    {
        // Distance is measured in a straight line from the spawn point, e.g. with range 10 the
        // projectile goes once it is more than 10 units away.
        if (Vector3.Distance(_firingPoint, transform.position) > _range)
        {
            NetworkServer.Destroy(gameObject);
        }
    }
    /// <summary>
    /// Assign our attacking cahracter, full 
    /// Range and Damage amount.
    /// </summary>
    /// <param name="range"></param>
    /// <param name="damage"></param>
    /// <param name="Owner"></param>
    public virtual void SetUpProjectile(float range, float damage, ICharacter Owner)
    {
        // Overwrites the 10 and 1 defaults; called by the weapon before the projectile is spawned.
        _range = range;
        _dmg = damage;
        _owner = Owner;
    }

    #endregion
}
