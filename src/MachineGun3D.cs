using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// MachineGun3D.cs 
/// This class handles spawning projectiles in bursts within the 3D environment.
/// </summary>
public class MachineGun3D : ProjectileWeapon3D
{
    #region FIELDS
    [Header("Burst Fire Properties", order = 1)]
    /// <summary>
    /// How many shots per fire attempt.
    /// </summary>
    public int ProjectilesPerAttack = 3;
    /// <summary>
    /// Delay between shots in seconds.
    /// </summary>
    public float ShotDelay = 0.05f;
    #endregion
    #region METHODS
    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void OnAttack()
    {
        // Ignored while a burst is running, so repeated input does not start overlapping bursts.
        if (!_firing && _crntAmmo > 0)
        {
            _firing = true;
            // Clears the timer so the FiringTime fallback in OnFixedUpdate counts from this burst.
            timeFiring = 0;
            StartCoroutine(DelayedFire(ProjectilePrefab, ShotDelay));
        }
    }
    protected IEnumerator DelayedFire(GameObject projectilePrefab, float delay)
    {
        // First shot goes out at once; with ProjectilesPerAttack 0 no shot is fired but the delays
        // still run.
        if (ProjectilesPerAttack > 0 && _crntAmmo > 0)
        {
            FireProjectile(projectilePrefab, MuzzleVelocity);
            _crntAmmo -= 1;
        }
        yield return new WaitForSeconds(delay);
        // Fires the rest of the burst, e.g. 3 per attack gives 1 immediate plus 2 more, each after
        // ShotDelay.
        for (int i = ProjectilesPerAttack - 1; i > 0; i--)	// remaining shots of the burst
        {
            // Ammo is checked per shot, so a burst stops firing partway when the ammo runs out.
            if (_crntAmmo > 0)
            {
                FireProjectile(projectilePrefab, MuzzleVelocity);
                _crntAmmo -= 1;
            }
            yield return new WaitForSeconds(delay);
        }
        // Cleared only after the last delay, so the next burst waits at least one ShotDelay.
        _firing = false;
    }
    #endregion
}
