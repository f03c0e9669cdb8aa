using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
/// <summary>
/// <para>
/// Sample game mode for a wave defense / shooter.  In this game mode, the managager spawns
/// enemy waves that increase in difficulty until the player survives a set number of waves.
/// </para>
/// <para>
/// This sample game mode uses a server authorative model for processing important game state
/// methods so that it works in multi-player as needed such as updating the number of surviving enemies
/// each wave, unless we're in offline/scene preview mode.
/// </para>
/// </summary>
public class WaveShooterManager3D : BaseGameManager
{
    /// <summary>
    /// Easy Static Reference to the in-game Wave Shooter Instance.
    /// </summary>
    public static WaveShooterManager3D Instance;

    /// <summary>
    /// A simple struct to wrap high score lists for the local world to test.
    /// NOTE: This can and should be removed when using a cloud-based MySQL/PHP wrapper
    /// or Cloud cache such as that provided by Microsoft Azure or Google/Firebase's Firestore
    /// system for keeping your high scores globally accessible in the manner of modern
    /// video games.
    /// </summary>
    public struct HighScoreEntry
    {
        /// <summary>
        /// The fields are private with no members to set them, so entries here always keep default
        /// values.
        /// </summary>
        private string PlayerName;
        private int Wave;
        private int Score;
    }

    protected List<HighScoreEntry> HighScoresList = new List<HighScoreEntry>();

    /// <summary>
    /// The elapsed game time in seconds that the player has been playing the game.
    /// </summary>
    protected float _time = 0;

    /// <summary>
    /// Counted only while a wave is active, so the pauses between waves are left out.
    /// </summary>
    public float GameTime { get { return _time; } }

    /// <summary>
    /// The current wave the player is at.
    /// </summary>
    public int Wave { get { return _crntWave; } }

    #region Wave Spawner Properties

    [Header("Wave Spawner Properties", order = 0)]
    [SerializeField]
    [Tooltip("The list of prefabs that can be used for spawning enemies in a combat wave.")]
    public List<BaseEnemy> EnemyPrefabPool = new List<BaseEnemy>();

    [Tooltip("The list of gameobjects that correspond to world locations where an enemy can spawn. Must be above ground!")]
    public List<Transform> SpawnPoints = new List<Transform>();

    [Tooltip("The number of seconds to delay between the end of one wave and the start of the next")]
    public float DelayBetweenWaves = 7f;

    [Tooltip("The maximum number of waves to spawn before the player beats the game.")]
    public int MaxWaves = 5;                    //the max number of waves we can spawn before the player beats the game.

    /// <summary>
    /// The count grows in a straight line: wave 3 with a modifier of 2 spawns 6 enemies.
    /// </summary>
    [Range(1, 3, order = 1)]
    [Tooltip("Difficulty modifer determines how many enemies spawn each wave (enemy count = wave * difficulty modifer)", order = 2)]
    public int DifficultyModifier = 2;          //how many enemies per us to spawn
    #endregion

    protected int _crntWave = 1,                //current wave the player is at - updated when we advance between waves.
        _totalEnemies = 1,                      //how many total enemies in the current wave.
        _enemiesKilled = 0;                     //how many enemies has the player killed so far.

    protected bool _waveActive = false;         //flag to determine if the in-game wave is active or not.


    /// <summary>
    /// Easy Static Reference to the current / active game mode event for waves start.
    /// </summary>
    public static System.EventHandler SaveProgressEvent, LoadProgressEvent,
        WaveBeginEvent, WaveCompleteEvent, StartGameEvent, RestartGameEvent;

    /// <summary>
    /// Since this is a global manager, we should ensure we only have one instance
    /// at a given time for this runtime instance.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(this.gameObject);
    }

    /// <summary>
    /// Use this time for any extra features you need to add to the game manager such
    /// as basic check, etc.  We also increment game time (which is used for the high score)
    /// implementation here.
    /// </summary>
    protected override void OnUpdate()
    {
        //process local state checks first
        if (_waveActive)
        {
            //increase our game time in seconds since the start of the last popup
            _time += Time.deltaTime;
        }
    }

    #region Event Handlers
    /// <summary>
    /// We start to process all of our delegates / event handlers since we're connected to our server.
    /// </summary>
    protected override void OnStart()
    {
        Debug.Log("Wave shooter: OnStart");

        base.OnStart();

        //setup our default save / load progress events for local and remote world support
        SaveProgressEvent += OnSaveProgress;
        LoadProgressEvent += OnLoadProgress;

        //setup our default key wave events for local and remote world support
        BaseEnemy.KilledEvent += OnEnemyKilled;

        // Start and restart are handled only on the server, so clients pressing a key do nothing
        // by themselves; this must match the removal in OnDestroy.
        if (isServer)
        {
            StartGameEvent += OnStartGame;
            RestartGameEvent += OnRestartGame;
        }
    }

    /// <summary>
    /// We release our delegates / event handlers from the static manager instance
    /// when the game manager is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        //release our local and remote world support events for save / load progress
        SaveProgressEvent -= OnSaveProgress;
        LoadProgressEvent -= OnLoadProgress;

        //release our local and remote world support events for key game states/processing
        BaseEnemy.KilledEvent -= OnEnemyKilled;

        // This must mirror the subscription in OnStart, otherwise a destroyed manager stays on the
        // static events.
        if(isServer)
        {
            StartGameEvent -= OnStartGame;
            RestartGameEvent -= OnRestartGame;
        }
    }

    /// <summary>
    /// Wrapper for saving the wave manager's progress state to a given local save slot.
    /// </summary>
    /// <param name="sender">The object that invoked the save progress event.</param>
    /// <param name="e">event argument with extra needed info and flow state.</param>
    protected virtual void OnSaveProgress(object sender, System.EventArgs e)
    {
        SaveProgress();
    }

    /// <summary>
    /// Wrapper for loading the wave manager's progress state from a given local save slot.
    /// </summary>
    /// <param name="sender">the object that invoked the load progress event.</param>
    /// <param name="e">event argument with extra needed info and flow state.</param>
    protected virtual void OnLoadProgress(object sender, System.EventArgs e)
    {
        LoadProgress();
    }

    protected virtual void SaveProgress(int saveSlot = 0)
    {
        if (_player != null)
        {
            // Keys are built as "Slot" + number + field, so slot 0 saves "Slot0Score",
            // "Slot0Wave", and so on.
            PlayerPrefs.SetInt("Slot" + saveSlot.ToString() + "Score", _player.Score);
            PlayerPrefs.SetInt("Slot" + saveSlot.ToString() + "Wave", _crntWave);
            PlayerPrefs.SetInt("Slot" + saveSlot.ToString() + "PlayerLives", _player.Lives);
            PlayerPrefs.SetFloat("Slot" + saveSlot.ToString() + "PlayerHealth", _player.Health);
            PlayerPrefs.SetFloat("Slot" + saveSlot.ToString() + "MaxPlayerHealth", _player.MaxHealth);
            Debug.Log("GameManager: Progress saved in slot " + saveSlot.ToString());
        }
    }

    protected virtual void LoadProgress(int saveSlot = 0)
    {
        if (_player != null)
        {
            _player.Score = PlayerPrefs.GetInt("Slot" + saveSlot.ToString() + "Score", 0);
            // With no save the wave is 1 but lives are 0 and health 100.
            _crntWave = PlayerPrefs.GetInt("Slot" + saveSlot.ToString() + "Wave", 1);
            _player.Lives = PlayerPrefs.GetInt("Slot" + saveSlot.ToString() + "PlayerLives", 0);
            _player.Health = PlayerPrefs.GetFloat("Slot" + saveSlot.ToString() + "PlayerHealth", 100);
            _player.MaxHealth = PlayerPrefs.GetFloat("Slot" + saveSlot.ToString() + "MaxPlayerHealth", 100);
            Debug.Log("GameManager: Progress loaded from slot " + saveSlot.ToString());
        }
    }

    /// <summary>
    /// Uses the values set in the inspector to randomly spawn X number of enemies
    /// for a given wave number.  This is the core of the Wave Shooter game mode.
    /// </summary>
    /// <param name="waveNum">the wave number to spawn.  below 0 returns to wave 1.</param>
    protected virtual void SpawnWave(int waveNum)
    {
        if (waveNum > 0)
        {
            _crntWave = waveNum;
        }else
            _crntWave = 1;  //reset to wave 1 if we enter a negative wave

        //we calculate the number of enemies we want to spawn based on the wave number
        //and scale by the difficulty modifier to allow that many to spawn stochastically
        _totalEnemies = waveNum * DifficultyModifier;

        //since our spawn point pool can be limited by our spawn points we need to ensure
        //we can't spawn more enemies than positons we have unless we allow spawning multiple
        //enemies at the same time but lets just ensure we don't have to deal with that.

        List<Transform> TempSpawnStack = new List<Transform>(SpawnPoints);
        // The wave spawns only if each enemy can get its own spawn point; otherwise nothing spawns
        // and _waveActive stays false.
        if (TempSpawnStack.Count >= _totalEnemies && EnemyPrefabPool.Count > 0)
        {
            //we know in the current scope that we have more positions than we need to
            //spawn the enemies for the wave.  So we loop around until we spawn the enemies
            for(int i = _totalEnemies; i > 0; i--)
            {
                //random chance to pick a spawning location
                int pos = Random.Range(0, TempSpawnStack.Count);
                Vector3 SpawnPosition = TempSpawnStack[pos].position;

                //remove the spawning location
                TempSpawnStack.RemoveAt(pos);

                //random pick a prefab to spawn and instantiate it so its a distinc instance
                //and not a prefab reference
                GameObject prefab = EnemyPrefabPool[Random.Range(0, EnemyPrefabPool.Count)].gameObject;
                if(prefab != null)
                {
                    GameObject obj = GameObject.Instantiate(prefab);
                    if(obj != null)
                    {
                        //force the spawn position as required
                        obj.transform.position = SpawnPosition;
                        BaseEnemy enemy = obj.GetComponent<BaseEnemy>();
                        if(enemy != null)
                        {
                            //normally you'd want to do this clientside but its ok to just do this for the demo
                            //from the server and keep the GameManager class focused on its minimum responsibility.
                            enemy.Init(Random.Range(.5f, 3.5f), _player);
                        }

                        // Called for every instance, so every enemy prefab must carry a
                        // NetworkIdentity and be registered for spawning.
                        NetworkServer.Spawn(obj);
                    }
                }
            }

            //now set the wave active for the game time and other implementation specific needs
            _waveActive = true;
        }
        else
        {
            Debug.LogError("Not enough spawn points to spawn wave " + waveNum + "!");
        }

    }

    /// <summary>
    /// Wrapper for the game manager's enemy kill event, to track in-game progress
    /// towards the next wave in the mode.
    /// NOTE: this is the most important thing the manager needs to do and is required
    /// at a minimum for your games as a game developer.
    /// </summary>
    /// <param name="sender">The object that invoked the on enemy killed event.</param>
    /// <param name="e">event argument passed on to the wave complete event.</param>
    protected virtual void OnEnemyKilled(object sender, System.EventArgs e)
    {
        Debug.Log (this.name + "_OnEnemyKilled");
        // The counter counts down from the wave size; kills by any client reach here, so more
        // kills than spawns drive it below zero.
        _totalEnemies--;

        //if we killed all the enemies in the wave, spawn another wave or end the game mode
        if (_totalEnemies <= 0)
        {
            Debug.Log("Wave Shooter: Wave complete");

            //first set our wave active state
            _waveActive = false;

            //notify any other event listenters
            if (WaveCompleteEvent != null)
                WaveCompleteEvent(this, e);
            else
                Debug.Log("Wave Shooter: Wave Complete event is null.");

            _enemiesKilled = 0;


            // The last wave ends the game; a missing GameOverEvent subscriber would throw here.
            if (_crntWave < MaxWaves)
            {
                StartCoroutine(StartNextWave(_crntWave + 1));

            }
            else
            {
                //stop the game since the player has beaten all the waves
                //give them their points and process victory game state logic
                BasePlayerController.GameOverEvent(this, new System.EventArgs());
            }
        }
    }

    /// <summary>
    /// Simple wrapper for our synchronous algorithm to start the next wave
    /// and invoke our other event notifiers in our simple shooting game.
    /// </summary>
    /// <param name="NextWaveNum">the next wave we want to spawn.</param>
    /// <returns></returns>
    protected virtual IEnumerator StartNextWave(int NextWaveNum)
    {
        // Scaled time, so a paused game also holds back the next wave.
        yield return new WaitForSeconds(DelayBetweenWaves);

        if (WaveShooterManager3D.WaveBeginEvent != null)
            WaveShooterManager3D.WaveBeginEvent(this, new System.EventArgs());

        SpawnWave(NextWaveNum);

        yield break;
    }

    protected override void OnGameOver(object sender, System.EventArgs e)
    {
        base.OnGameOver(sender, e);
        _waveActive = false;
        // Needs both the UIManager singleton and _player to be set.
        UIManager.Instance.OnGameOver(_player.Score, _time);
    }

    /// <summary>
    /// We start the game when the player clicks start by resetting our game states
    /// time scale.
    /// </summary>
    public void StartGame()
    {
        _time = 0f;
        _enemiesKilled = 0;
        // Clears any pause left over so the wave delay and spawning can run.
        Time.timeScale = 1f;    //ensure the game time is running
        StartCoroutine(StartNextWave(1));
    }

    private void OnStartGame(object sender, System.EventArgs e)
    {
        StartGame();
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void OnRestartGame(object sender, System.EventArgs e)
    {
        RestartGame();
    }
    #endregion

    public virtual void BroadcastChatMessage(PlayerController3D player, string message)
    {
        if (!isServer)
            return;

        int playerNumber = 1;
        RegisterPlayers();


        if (_players != null && _players.Count > 0)
        {
            // Player numbers start at 1 and follow the registration order; an unknown sender gets
            // the current player count.
            if (_players.Contains(player))
                playerNumber = _players.IndexOf(player) + 1;
            else
                playerNumber = _players.Count;
        }

        message = "Player " + playerNumber.ToString() + ": " + message;


        if (_players != null && _players.Count > 0)
        {
            // One RPC runs on every client, the sender's included.
            player.RpcReceiveChatMessage(message);
        }
    }
}
