using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the example's wave-shooter scene, played through its own objects.
/// </summary>
public class WaveShooterTests
{
    private static PlayerController3D Player
    {
        get { return Play.Find<PlayerController3D>(); }
    }

    private static UIManager UI
    {
        get { return UIManager.Instance; }
    }

    // Job 1: any key fades the start screen out; wave 1 comes DelayBetweenWaves seconds later.
    [Fact]
    public void AnyKeyStartsTheGameAndWaveOneFollowsTheDelay()
    {
        Play.Example();
        Play.Press(KeyCode.Space);
        Play.Seconds(6.5f);
        Assert.Equal(0f, UI.StartScreenGroup.alpha);
        Assert.Equal(0, Play.Count<BaseEnemy>());
        Play.Seconds(1f);
        Assert.Equal(2, Play.Count<BaseEnemy>());
    }

    // Job 2: movement follows the model or the camera, turns the model, and gravity holds.
    [Fact]
    public void MovementFollowsTheModelOrTheCameraAndGravityHolds()
    {
        Play.Example();
        Transform model = Player.transform.GetChild(0);
        Play.Hold(30, KeyCode.W);
        Assert.InRange(Player.transform.position.z, 2f, 3f);
        Assert.Equal(1f, Player.transform.position.y, 3);

        Play.Hold(20, KeyCode.D);
        Assert.True(model.forward.x > 0.5f);

        Player.PlayerRelativeControls = false;
        Vector3 before = Player.transform.position;
        Play.Hold(30, KeyCode.W);
        Vector3 moved = Player.transform.position - before;
        Assert.True(moved.z > 2f && Math.Abs(moved.x) < 0.1f);

        Player.transform.position = new Vector3(0f, 4f, 0f);
        Play.Seconds(0.5f);
        Assert.Equal(1f, Player.transform.position.y, 3);
    }

    // Job 3: Fire1 fires a burst of the machine gun, only as often as the attack rate allows; bullets point where they fly.
    [Fact]
    public void FireShootsABurstOnlyAsOftenAsTheAttackRateAllows()
    {
        Play.Example();
        MachineGun3D gun = Play.Find<MachineGun3D>();
        Play.Frames(20);
        Play.Press(KeyCode.Mouse0);
        Play.Seconds(0.2f);
        Assert.Equal(57f, gun.GetAmmoState().x);
        Play.Press(KeyCode.LeftControl);
        Play.Seconds(0.2f);
        Assert.Equal(57f, gun.GetAmmoState().x);
        Play.Press(KeyCode.Mouse0);
        Play.Seconds(0.2f);
        Assert.Equal(54f, gun.GetAmmoState().x);

        Play.Seconds(1f);
        Player.transform.GetChild(0).rotation = Quaternion.Euler(0f, 90f, 0f);
        Play.Press(KeyCode.Mouse0);
        BaseProjectile3D bullet = Play.Find<BaseProjectile3D>();
        Assert.True(Vector3.Distance(bullet.transform.forward, bullet.GetComponent<Rigidbody>().velocity.normalized) < 0.01f);
    }

    // Job 4: a bullet that hits damages by the weapon's Damage and goes, its impact effect soon after; one past its range goes.
    [Fact]
    public void BulletsDamageWhatTheyHitAndVanishPastTheirRange()
    {
        Play.Example();
        BaseEnemy enemy = Play.Enemy(new Vector3(0.4f, 1f, 3f));
        enemy.Config = ScriptableObject.CreateInstance<EnemyConfig>();
        enemy.Config.MaxHealth = 100f;
        Play.Frames(20);
        Play.Press(KeyCode.Mouse0);
        Play.Seconds(0.3f);
        Assert.Equal(85f, enemy.Health);
        Assert.Equal(0, Play.Count<BaseProjectile3D>());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Impact(Clone)");

        enemy.transform.position = new Vector3(0f, 1f, -10f);
        Play.Press(KeyCode.Mouse0);
        Play.Seconds(0.5f);
        Assert.Equal(3, Play.Count<BaseProjectile3D>());
        Play.Seconds(0.6f);
        Assert.Equal(0, Play.Count<BaseProjectile3D>());
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Impact(Clone)");
    }

    // Job 6: an enemy waits its Init delay, then chases and attacks every AttackRate in range.
    [Fact]
    public void EnemyWaitsThenChasesAndAttacksAtItsRate()
    {
        Play.Example();
        BaseEnemy enemy = Play.Enemy(new Vector3(0f, 1f, 5f));
        enemy.Init(1f, Player);
        Play.Seconds(0.9f);
        Assert.Equal(5f, enemy.transform.position.z, 3);
        Play.Seconds(5f);
        Assert.InRange(Vector3.Distance(enemy.transform.position, Player.transform.position), 1f, 1.5f);
        float health = Player.Health;
        Play.Seconds(3f);
        Assert.Equal(health - 30f, Player.Health);
    }

    // Job 7: a killed enemy adds its XP to its killer's score (a second player's too), raises KilledEvent, and the HUD shows it.
    [Fact]
    public void KillingAnEnemyScoresItsXP()
    {
        Play.Example();
        BaseEnemy enemy = Play.Enemy(new Vector3(0f, 1f, 5f));
        int killed = 0;
        EventHandler count = (sender, e) => killed++;
        BaseEnemy.KilledEvent += count;
        Play.Frames(1);
        enemy.Kill(Player);
        enemy.Kill(Player);
        BaseEnemy.KilledEvent -= count;
        Assert.Equal(1, killed);
        Assert.Equal(100, Player.Score);
        Assert.Equal("Score: 100", UI.ScoreTextField.text);
        Play.Frames(1);
        Assert.Equal(0, Play.Count<BaseEnemy>());

        PlayerController3D second = UnityEngine.Object.Instantiate(Player);
        second.transform.position = new Vector3(5f, 1f, 0f);
        Play.Enemy(new Vector3(5.3f, 1f, 3f)).Health = 5f;
        second.Score = 0;
        Play.Frames(1);
        second.transform.GetChild(0).GetChild(0).GetComponent<MachineGun3D>().OnAttack();
        Play.Seconds(0.3f);
        Assert.Equal(100, second.Score);
        Assert.Equal(100, Player.Score);
    }

    private static void KillAll()
    {
        foreach (BaseEnemy enemy in UnityEngine.Object.FindObjectsOfType<BaseEnemy>())
            enemy.Kill(Player);
        Play.Frames(1);
    }

    // Job 8: wave N spawns N x DifficultyModifier enemies on distinct points; the last wave ends the game.
    [Fact]
    public void WavesGrowUntilTheLastOneEndsTheGame()
    {
        Play.Example();
        WaveShooterManager3D manager = WaveShooterManager3D.Instance;
        manager.MaxWaves = 2;
        Play.Press(KeyCode.Space);
        Play.Seconds(7.1f);
        Assert.Equal(2, Play.Count<BaseEnemy>());
        KillAll();
        Play.Seconds(6.9f);
        Assert.Equal(0, Play.Count<BaseEnemy>());
        Play.Seconds(0.2f);
        BaseEnemy[] wave = UnityEngine.Object.FindObjectsOfType<BaseEnemy>();
        Assert.Equal(4, wave.Length);
        Assert.Equal(4, wave.Select(e => e.transform.position).Distinct().Count());
        Assert.Equal(2, manager.Wave);
        KillAll();
        Play.Seconds(1f);
        Assert.StartsWith("You scored 600 points", UI.EndGameScoreField.text);
    }

    // Job 8: a wave needs a spawn point for each enemy, else none spawns and an error is logged.
    [Fact]
    public void TooFewSpawnPointsSpawnNothingAndLogAnError()
    {
        Play.Example();
        WaveShooterManager3D.Instance.SpawnPoints.RemoveRange(1, 9);
        Play.Press(KeyCode.Space);
        string output = Play.Output(() => Play.Seconds(7.1f));
        Assert.Contains("Error: Not enough spawn points to spawn wave 1!", output);
        Assert.Equal(0, Play.Count<BaseEnemy>());
    }

    // Job 9: damage lowers health and the HUD; a lost life respawns the player; no lives is game over.
    [Fact]
    public void LosingLivesRespawnsThePlayerUntilTheGameIsOver()
    {
        Play.Example();
        PlayerController3D player = Player;
        MachineGun3D gun = Play.Find<MachineGun3D>();
        Play.Hold(20, KeyCode.W);
        Play.Press(KeyCode.Mouse0);
        Play.Seconds(0.3f);
        player.TakeDamage(null, 40f);
        Assert.Equal(0.6f, UI.HealthBubbleFiller.fillAmount, 3);

        player.TakeDamage(null, 60f);
        Assert.Equal("Lives: 2 / 3", UI.LivesTextField.text);
        Assert.Equal(new Vector3(0f, 1f, 0f), player.transform.position);
        Assert.Equal(100f, player.Health);
        Assert.Equal(60f, gun.GetAmmoState().x);
        player.TakeDamage(null, 10f);
        Assert.Equal(90f, player.Health);

        player.TakeDamage(null, 100f);
        player.TakeDamage(null, 100f);
        Assert.Equal("Lives: 0 / 3", UI.LivesTextField.text);
        Play.Seconds(2f);
        Assert.Equal(1f, UI.EndGameScreenGroup.alpha);
        Assert.StartsWith("You scored 0 points in 0 seconds.", UI.EndGameScoreField.text);
    }

    private static void LoseAllLives()
    {
        for (int i = 0; i < 3; i++)
            Player.TakeDamage(null, 100f);
        Play.Seconds(2f);
    }

    // Job 10: the end screen tells the score and the high score; a record keeps the typed name.
    [Fact]
    public void ARecordScoreIsStoredWithTheTypedName()
    {
        Play.Example();
        Player.Score = 300;
        LoseAllLives();
        Assert.Equal("You have beat the current highscore of 0 set by nobody.", UI.HighScoreTextField.text);
        Assert.True(UI.UsernameInputField.gameObject.activeSelf);
        UI.UsernameInputField.onEndEdit.Invoke("Ann");

        UI.OnGameOver(300, 1f);
        Assert.Equal("You're tied with Ann with the highscore of 300.", UI.HighScoreTextField.text);
        UI.OnGameOver(200, 1f);
        Assert.Equal("Current highscore is 300 by Ann.", UI.HighScoreTextField.text);
    }

    // Job 11: F5 on the end screen reloads the scene and a new game can start.
    [Fact]
    public void F5OnTheEndScreenStartsANewGame()
    {
        Play.Example();
        UIManager oldUI = UI;
        Play.Press(KeyCode.F5);
        Assert.True(oldUI == UI);
        LoseAllLives();
        Play.Press(KeyCode.F5);
        Assert.False(oldUI == UI);
        Assert.Equal(1f, UI.StartScreenGroup.alpha);
        Assert.Equal(3, Player.Lives);
        Play.Press(KeyCode.Return);
        Play.Seconds(7.1f);
        Assert.Equal(2, Play.Count<BaseEnemy>());
    }

    // Job 1: starting a game also fades out an end screen that shows.
    [Fact]
    public void StartingAGameFadesOutTheEndScreen()
    {
        Play.Example();
        LoseAllLives();
        UI.StartGame();
        Play.Seconds(2f);
        Assert.Equal(0f, UI.EndGameScreenGroup.alpha);
    }

    // Job 12: walking into pickups heals, reloads and adds a life.
    [Fact]
    public void PickupsHealReloadAndAddALife()
    {
        Play.Example();
        PlayerController3D player = Player;
        MachineGun3D gun = Play.Find<MachineGun3D>();
        Play.Frames(20);
        Play.Press(KeyCode.Mouse0);
        player.TakeDamage(null, 100f);
        player.TakeDamage(null, 50f);
        Play.Press(KeyCode.Mouse0);
        Play.Seconds(0.3f);

        player.transform.position = new Vector3(-4f, 1f, -3f);
        Play.Hold(45, KeyCode.W);
        player.transform.position = new Vector3(4f, 1f, -3f);
        Play.Hold(45, KeyCode.W);
        player.transform.position = new Vector3(0f, 1f, -7f);
        Play.Hold(45, KeyCode.W);
        Assert.Equal(80f, player.Health);
        Assert.Equal(60f, gun.GetAmmoState().x);
        Assert.Equal(3, player.Lives);
        Assert.Equal(0, Play.Count<Pickup>());
    }

    // Job 12: a pickup that would change nothing stays in place.
    [Fact]
    public void PickupsThatChangeNothingStay()
    {
        Play.Example();
        foreach (Pickup pickup in UnityEngine.Object.FindObjectsOfType<Pickup>())
        {
            Player.transform.position = pickup.transform.position + new Vector3(0f, 0f, -0.5f);
            Play.Frames(2);
            Player.transform.position = Vector3.zero + new Vector3(0f, 1f, 0f);
            Play.Frames(2);
        }
        Assert.Equal(3, Play.Count<Pickup>());
    }

    // Job 16: Enter opens and focuses the chat; a sent line shows once, numbered by its sender, then the window fades.
    [Fact]
    public void ChatLinesReachEveryPlayerNumberedAndFadeAway()
    {
        Play.Example();
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.Return);
        Play.Seconds(1.5f);
        Assert.Equal(1f, UI.ChatWindowGroup.alpha);
        Assert.True(UI.ChatEntryField.isFocused);

        UI.ChatEntryField.text = "hi";
        UI.ChatEntryField.onEndEdit.Invoke("hi");
        Transform lines = UI.ChatQueueContentNode;
        Assert.Equal("Player 1: hi", lines.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);

        PlayerController3D second = UnityEngine.Object.Instantiate(Player);
        second.CmdSendChatMessage("yo");
        Assert.Equal("Player 2: yo", lines.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(2, lines.childCount);
        Play.Seconds(16f);
        Assert.Equal(0f, UI.ChatWindowGroup.alpha);
    }

    // Job 17: SaveProgressEvent stores the player's progress in slot 0; LoadProgressEvent restores it.
    [Fact]
    public void ProgressIsSavedAndLoadedBack()
    {
        Play.Example();
        Play.Frames(1);
        Player.Score = 700;
        Player.Lives = 2;
        Player.Health = 40f;
        WaveShooterManager3D.SaveProgressEvent(null, EventArgs.Empty);
        Assert.Equal(700, PlayerPrefs.GetInt("Slot0Score", 0));
        Player.Score = 0;
        Player.Lives = 1;
        Player.Health = 5f;
        WaveShooterManager3D.LoadProgressEvent(null, EventArgs.Empty);
        Assert.Equal(700, Player.Score);
        Assert.Equal(2, Player.Lives);
        Assert.Equal(40f, Player.Health);
        Assert.Equal("Lives: 2 / 3", UI.LivesTextField.text);
    }
}
