using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// BaseGameManager.cs 
/// This class handles gamestate changes and time based events
/// </summary>
public class BaseGameManager : NetworkBehaviour
{
    #region FIELDS
    //The player.
    protected IPlayer _player;

    /// <summary>
    /// Filled in OnStart on every instance; the player list is filled only on the server, after a
    /// delay.
    /// </summary>
    protected List<IEnemy> _enemies;                   //All npc's in the game scene snapshot
    protected List<BasePlayerController> _players;     //All player instances in the game scene snapshot

    /// <summary>
    /// True for exactly one Update so SpawnDone is raised once.
    /// </summary>
    protected bool _justLoaded = true;
    //The input manager.
    protected BaseInputManager _inputManager;
    //UI Manager.
    protected BaseUIManager _uiManager;
    public float PlayerScanDelay = 2.0f;
    #endregion
    #region METHODS
    private void Awake()
    {
        OnAwake();
    }
    private void Start()
    {
        OnStart();
    }
    private void Update()
    {
        OnUpdate();
    }

    protected virtual void OnAwake() { }

    protected virtual void OnStart()
    {
        // Takes the first BasePlayerController found, so with several players the one chosen is
        // not fixed.
        _player = FindObjectOfType<BasePlayerController>();

        //subscribe to the player killed event.
        BasePlayerController.PlayerKilledEvent += OnPlayerKilled;
        //subscribe to the game over event.
        BasePlayerController.GameOverEvent += OnGameOver;
        // Enemies are set up after _player is found because Init receives it.
        RegisterEnemies();
    }

    public override void OnStartServer()
    {
        base.OnStartServer();
        // The players are registered only after PlayerScanDelay, so those that join during the
        // delay are included.
        StartCoroutine(ScanForPlayers());
    }

    public IEnumerator ScanForPlayers()
    {
        // Real time, so a paused time scale does not hold up the scan.
        yield return new WaitForSecondsRealtime(PlayerScanDelay);
        RegisterPlayers();
    }
    /// <summary>
    /// Unsubscribe from the game over and player killed events
    /// </summary>
    protected virtual void OnDestroy()
    {
        // The events are static, so without this a destroyed manager would keep receiving them.
        BasePlayerController.PlayerKilledEvent -= OnPlayerKilled;
        BasePlayerController.GameOverEvent -= OnGameOver;
    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected virtual void OnPlayerKilled(object sender, System.EventArgs e)
    {
        Debug.LogFormat("OnPlayerKilled.");
    }

    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected virtual void OnGameOver(object sender, System.EventArgs e)
    {
        Debug.LogFormat("OnGameOver.");
    }

    /// <summary>
    /// Raises the spawn done action once after loading.
    /// </summary>
    protected virtual void OnUpdate()
    {
        if (_justLoaded)
        {
            Debug.Log("Player Spawned.");
            // Checked because raising an event with no subscribers would throw.
            if (BaseInputManager.ActionEvent != null)
                BaseInputManager.ActionEvent(this, new PlayerActionEventArgs(PlayerActions.SpawnDone));
            _justLoaded = false;
        }
    }
    protected virtual void RegisterEnemies()
    {
        _enemies = FindObjectsOfType<BaseEnemy>().Select(x => x as IEnemy).ToList(); //populate the enemy list
        foreach (IEnemy e in _enemies)
        {
            // Each enemy gets a random value from 0.5 to 3.5 plus the player to target.
            e.Init(Random.Range(0.5f, 3.5f), _player);
        }
    }

    protected virtual void RegisterPlayers()
    {
        // Null unless the server scan has run, so only read it on the server after
        // PlayerScanDelay.
        _players = FindObjectsOfType<BasePlayerController>().ToList(); //populate the player list   
    }
    #endregion
}
