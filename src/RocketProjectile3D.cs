using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// RocketProjectile3D.cs 
/// This class handles all functionality relevant to explosive projectiles
/// in a 3D environment.
/// </summary>
public class RocketProjectile3D : BaseProjectile3D
{
    #region FIELDS

    [Header("Explosion Properties", order = 1)]
    /// <summary>
    /// Area of damage on an a radial plane.
    /// </summary>
    public float BlastRadius = 5.0f;
    /// <summary>
    /// Power of the blast.
    /// </summary>
    public float BlastForce = 10.0f;
    /// <summary>
    /// Should the projectile detonate after lifetime expiry.
    /// </summary>
    public bool ExplodesAtEndOfLife = true;
    #endregion
    #region METHODS
    /// <summary>
    /// Any server side contact explodes the rocket, whatever was hit, replacing the single target
    /// damage of the base.
    /// </summary>
    protected override void DoCollisionEnter(Collision collision)
    {
        DoExplosion();
    }

    protected virtual void DoExplosion()
    {
        //Find what objects are within the explosive area
        Collider[] colliders = Physics.OverlapSphere(transform.position, BlastRadius, Physics.AllLayers);

        if (colliders != null)
        {
            HashSet<BaseCharacter> hit = new HashSet<BaseCharacter>();
            //Loop through everything within the area.
            foreach (Collider enemy in colliders)
            {
                BaseCharacter character = enemy.GetComponent<BaseCharacter>();
                // A character with several colliders is handled at its first one only.
                if (character != null && !hit.Add(character))
                    continue;
                if (character != null)
                {
                    // Damage is flat across the radius, with no falloff by distance.
                    character.TakeDamage(_owner, _dmg);
                    //If the enemy is using a player controller instance
                    CharacterController p = enemy.GetComponent<CharacterController>();
                    if (p != null && p.attachedRigidbody != null)
                    {
                        //Push them away.
                        p.attachedRigidbody.AddExplosionForce(BlastForce, transform.position, BlastRadius);
                    }
                }
                else
                {
                    // Objects that are not characters are only pushed, never damaged.
                    if (enemy.attachedRigidbody != null)
                    {
                        enemy.attachedRigidbody.AddExplosionForce(BlastForce, transform.position, BlastRadius);
                    }
                }
            }

        }
        if (ImpactPrefab != null)
        {
            GameObject impactGO = Instantiate(ImpactPrefab);
            impactGO.transform.position = transform.position;
            Destroy(impactGO, 0.7f);
        }
        // Removed with a local Destroy, unlike NetworkServer.Destroy in the base class.
        Destroy(gameObject);
    }
    //3D Version
    protected override void OnUpdate()
    {
        //If we do not wish to check for a max range limit and instead
        //detonate the projectile after it's specified lifetime expires.
        // Past its range the rocket explodes where the base would just remove it.
        if (ExplodesAtEndOfLife && Vector3.Distance(_firingPoint, transform.position) > _range)
            DoExplosion();
        else
            base.OnUpdate();
    }

    #endregion
}
