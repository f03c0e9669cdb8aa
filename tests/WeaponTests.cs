/*
 * Tests the single-shot weapon inside the example scene, and rockets and the 2D enemy in small
 * scenes of their own. A Play.Scene build action creates each small scene's objects and stores
 * them in the test's locals, so the test can check them after the scene loads. Values such as
 * _maxHealth and _attackRate go to WaveShooterScene.Set under their field names.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The single-shot weapon, rockets and the 2D enemy, in the example or in small scenes of their own.
/// </summary>
public class WeaponTests
{
    // Job 3: the single-shot weapon fires once per FiringTime, and clicks only when out of ammo.
    [Fact]
    public void SingleShotWeaponFiresOncePerFiringTimeAndClicksOnlyWhenEmpty()
    {
        Play.Example();
        PlayerController3D player = Play.Find<PlayerController3D>();
        MachineGun3D gun = Play.Find<MachineGun3D>();
        // The rifle shares the machine gun's object and borrows its projectile prefab and no-ammo
        // sound, so it needs no assets of its own.
        ProjectileWeapon3D rifle = gun.gameObject.AddComponent<ProjectileWeapon3D>();
        rifle.ProjectilePrefab = gun.ProjectilePrefab;
        rifle.NoAmmoSound = gun.NoAmmoSound;
        rifle.MaxAmmo = 2f;
        rifle.FiringTime = 1f;
        WaveShooterScene.Set(rifle, "_attackRate", 0.1f);
        Assert.True(player.EquipWeapon(rifle, true));
        // Equipping a weapon that is already equipped is expected to return false.
        Assert.False(player.EquipWeapon(rifle, true));
        Play.Frames(10);

        Play.Press(KeyCode.Mouse0);
        // With FiringTime 1, a press 0.3 seconds after the first shot falls inside the cooldown,
        // so ammo stays at 1 of 2 and no Empty Click is printed.
        string cooling = Play.Output(() =>
        {
            Play.Seconds(0.3f);
            Play.Press(KeyCode.Mouse0);
        });
        Assert.Equal(1f, rifle.GetAmmoState().x);
        Assert.DoesNotContain("Empty Click", cooling);
        Play.Seconds(1f);
        Play.Press(KeyCode.Mouse0);
        Assert.Equal(0f, rifle.GetAmmoState().x);
        // Waiting 1.1 seconds lets the firing time pass, so this press meets an empty weapon
        // rather than a cooldown.
        Play.Seconds(1.1f);
        Assert.Contains("Empty Click", Play.Output(() => Play.Press(KeyCode.Mouse0)));

        // Reload(5) is capped at MaxAmmo 2, giving (2, 2), and reloading a full weapon returns
        // false.
        Assert.True(rifle.Reload(5));
        Assert.Equal(new Vector2(2f, 2f), rifle.GetAmmoState());
        Assert.False(rifle.Reload(1));

        // With false, the unequipped gun gives false and the rifle gives true, and after that a
        // press no longer spends the rifle's ammo.
        Assert.False(player.EquipWeapon(gun, false));
        Assert.True(player.EquipWeapon(rifle, false));
        Play.Seconds(1.1f);
        Play.Press(KeyCode.Mouse0);
        Assert.Equal(2f, rifle.GetAmmoState().x);
    }

    private static BaseCharacter Character(string name, Vector3 at)
    {
        BaseCharacter character = Play.Object(name, at, typeof(CharacterController), typeof(BaseCharacter)).GetComponent<BaseCharacter>();
        // The rocket's 30 damage then leaves 70 of 100, the figure the blast tests check.
        WaveShooterScene.Set(character, "_maxHealth", 100f);
        return character;
    }

    private static RocketProjectile3D Rocket(Vector3 at, float range)
    {
        GameObject rocket = Play.Object("Rocket", at, typeof(SphereCollider), typeof(Rigidbody), typeof(RocketProjectile3D));
        rocket.GetComponent<SphereCollider>().radius = 0.2f;
        // The rocket flies 10 units a second along +z, so it travels its range in range / 10
        // seconds.
        rocket.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
        rocket.GetComponent<RocketProjectile3D>().SetUpProjectile(range, 30f, null);
        return rocket.GetComponent<RocketProjectile3D>();
    }

    // Job 5: a rocket explodes on contact: every character in BlastRadius is hurt, bodies are pushed.
    [Fact]
    public void RocketBlastHurtsCharactersInItsRadiusAndPushesBodies()
    {
        BaseCharacter hit = null, beside = null, far = null;
        Rigidbody crate = null;
        Play.Scene(() =>
        {
            hit = Character("Hit", new Vector3(0f, 1f, 5f));
            beside = Character("Beside", new Vector3(3f, 1f, 5f));
            far = Character("Far", new Vector3(0f, 1f, 12f));
            crate = Play.Object("Crate", new Vector3(2f, 1f, 3f), typeof(SphereCollider), typeof(Rigidbody)).GetComponent<Rigidbody>();
            // The rocket reaches Hit at z = 5 in about half a second; Beside, 3 units to the side,
            // is expected to lose 30 too, and Far, about 7 units on, nothing.
            Rocket(new Vector3(0f, 1f, 0f), 20f);
        });
        Play.Seconds(1f);
        Assert.Equal(70f, hit.Health);
        Assert.Equal(70f, beside.Health);
        Assert.Equal(100f, far.Health);
        Assert.True(crate.velocity.magnitude > 0f);
        Assert.Equal(0, Play.Count<RocketProjectile3D>());
    }

    // Job 5: with ExplodesAtEndOfLife a rocket explodes once past its range, not at the muzzle.
    [Fact]
    public void RocketExplodesAtTheEndOfItsRangeNotAtTheMuzzle()
    {
        BaseCharacter shooter = null, target = null;
        RocketProjectile3D rocket = null;
        Play.Scene(() =>
        {
            shooter = Character("Shooter", new Vector3(0f, 1f, 0f));
            target = Character("Target", new Vector3(3f, 1f, 8f));
            // Starting at z = 1 with range 6, the rocket is alive at 0.3 seconds and gone by 0.8;
            // Target, off its path near z = 8, is hurt only by the end-of-range blast.
            rocket = Rocket(new Vector3(0f, 1f, 1f), 6f);
        });
        Play.Seconds(0.3f);
        Assert.True(rocket != null);
        Play.Seconds(0.5f);
        Assert.True(rocket == null);
        Assert.Equal(100f, shooter.Health);
        Assert.Equal(70f, target.Health);
    }

    // Job 6: a 2D enemy waits, walks its Rigidbody2D to its target and attacks every AttackRate.
    [Fact]
    public void TwoDimensionalEnemyChasesAndAttacks()
    {
        BaseEnemy enemy = null;
        BasePlayerController target = null;
        Play.Scene(() =>
        {
            target = Play.Object("Target", Vector3.zero, typeof(BasePlayerController)).GetComponent<BasePlayerController>();
            WaveShooterScene.Set(target, "_maxHealth", 100f);
            WaveShooterScene.Set(target, "_lives", 1);
            enemy = Play.Object("Enemy", new Vector3(4f, 0f, 0f), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BaseEnemy)).GetComponent<BaseEnemy>();
            enemy.Config = ScriptableObject.CreateInstance<EnemyConfig>();
            enemy.Config.Visuals = new Sprite();
        });
        // At 0.4 seconds the 0.5 second Init delay still holds the enemy at x = 4.
        enemy.Init(0.5f, target);
        Play.Seconds(0.4f);
        Assert.Equal(4f, enemy.transform.position.x);
        Assert.True(enemy.GetComponent<SpriteRenderer>().sprite == enemy.Config.Visuals);
        // By 1.6 seconds the enemy has reached attack range of the target at the origin and hit
        // once for 10; one more second brings a second hit.
        Play.Seconds(1.2f);
        Assert.InRange(enemy.transform.position.x, 1f, 1.23f);
        Assert.Equal(90f, target.Health);
        Play.Seconds(1f);
        Assert.Equal(80f, target.Health);
    }
}
