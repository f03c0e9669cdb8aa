using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
/// <summary>
/// <para>
/// Sample UI Manager that operates with the WaveShooter minigame
/// defined.
/// </para>
/// <para>
/// You can use this manager as is, but it's better if you develop
/// your own UI Manager to include more features that are better
/// suited for your projects need, and even use a more powerful
/// UI Framework like NGUI or Lean UI.
/// </para>
/// </summary>
public class UIManager : BaseUIManager
{
    /// <summary>
    /// Public Static Singleton Instance
    /// <para>
    /// You can access this class directly using UIManager.Instance
    /// anywhere in your code.
    /// </para>
    /// </summary>
    public static UIManager Instance;

    [Header("Start Screen UI Elements")]
    /// <summary>
    /// Reference your Start Screen Elements into a CanvasGroup component
    /// So that we can turn it off and on.
    /// </summary>
    public CanvasGroup StartScreenGroup;
    
    [Header("In-Game HUD Elements")]
    /// <summary>
    /// The UGUI Text element for the in-game score.
    /// </summary>
    public Text ScoreTextField;

    /// <summary>
    /// The UGUI Image object representing the 'liquid' inside the health bubble display.
    /// </summary>
    [Tooltip("The UGUI Image object representing the 'liquid' inside the health bubble display.")]
    public Image HealthBubbleFiller;

    /// <summary>
    /// The UGUI Text element for displaying the player's lives remaining.
    /// </summary>
    public Text LivesTextField;

    [Header("End Game Screen UI Elements")]
    /// <summary>
    /// Reference your End Game UI Elements into a CanvasGroup component
    /// so that we can turn it off and on.
    /// </summary>
    public CanvasGroup EndGameScreenGroup;

    /// <summary>
    /// The UGUI text field where the player's score will be displayed in the End Game Screen
    /// </summary>
    public Text EndGameScoreField;

    [Header("High Score UI Elements")]
    /// <summary>
    /// UGUI Text Field where the high score will be displayed on the End Game Screen
    /// </summary>
    public Text HighScoreTextField;

    /// <summary>
    /// UGUI InputField for the player to enter a username after setting a new high score in the local world.
    /// of their video game
    /// NOTE: this can and should be removed when using online leaderboards, however it is very useful in a local
    /// world for testing your leaderboard manager.
    /// </summary>
    public InputField UsernameInputField;

    [Header("Online Chat Elements")]
    /// <summary>
    /// The CanvasGroup object that contains all the UI Elements for the online chat box.
    /// </summary>
    public CanvasGroup ChatWindowGroup;

    /// <summary>
    /// The Text prefab to use for individual Chat Entries in the online chat box window.
    /// </summary>
    public GameObject ChatEntryPrefab;

    /// <summary>
    /// The transform reference to the Transform component used as the parent for instantiating
    /// individual chat queue entries during online games.
    /// </summary>
    public Transform ChatQueueContentNode;

    /// <summary>
    /// The InputField component used to enter the messages which will be sent out to all other players.
    /// </summary>
    public InputField ChatEntryField;

    /// <summary>
    /// The speed at which the StartUI, the EndUI, and the ChatUI will fade in and out at.
    /// This should be set in unscaled values.
    /// </summary>
    public float FadeOutSpeed = 5f;    //how quickly the canvas group components fade out.
    public float FadeInSpeed = 5f;    //how quickly the canvas group components fade in.

    protected const string _highscoreValueName = "HighscoreValue";
    protected const string _highscoreUsernameName = "HighscoreUsername";
    protected BasePlayerController _player;

    /// <summary>
    /// The cooldown time in seconds to delay the player from sending chat messages after
    /// a message is done being entered.
    /// </summary>
    public float ChatCoolDownTime = 7f;

    /// <summary>
    /// The delay time after the player finished sending a chat message before the chat window
    /// goes away / fades out again.
    /// </summary>
    public float FadeOutDelay = 7f;     //how long the chat will be visible after the remote client receives a message.

    protected bool ChatShown = false;       //is the chat window whether fully shown or partially.

    protected bool StartMode = true,        //bool to keep track if the game is at the start screen.
        EndGameMode = false;                //bool to keep track if the game is at the end game screen.

    /// <summary>
    /// We set our Static Singleton Instance and make sure there's only one active UI
    /// Manager that lasts for the entire game duration.
    /// </summary>
    protected void Awake()
    {
        // The first instance to wake becomes the singleton; any later copy destroys its whole
        // GameObject, so nothing else should live on that object.
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// We initialize/find our player reference and hide our canvasgroups for inital setup.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();

        // Takes whichever BasePlayerController is found first; with several players in a session
        // this may not be the local one, and it is null if none exists yet.
        _player = GameObject.FindObjectOfType<BasePlayerController>();

        //turn off the end game screen
        if (EndGameScreenGroup != null)
        {
            // The end screen starts fully hidden and ignores clicks, so it cannot catch input
            // meant for the start screen.
            EndGameScreenGroup.alpha = 0f;
            EndGameScreenGroup.interactable = false;
            EndGameScreenGroup.blocksRaycasts = false;
        }

        //make sure our start screen group is visible for starting the game.
        if (StartScreenGroup != null)
        {
            StartScreenGroup.alpha = 1f;
            StartScreenGroup.blocksRaycasts = true;
            StartScreenGroup.interactable = true;
        }

        // The chat starts hidden; ChatShown stays false until ManageChatFade finishes a fade-in.
        if (ChatWindowGroup != null)
        {
            ChatWindowGroup.alpha = 0;
            ChatWindowGroup.blocksRaycasts = false;
            ChatWindowGroup.interactable = false;
        }
    }

    /// <summary>
    /// We process our unity input state for common controls like
    /// starting the game and showing the chat window.
    /// </summary>
    void Update()
    {
        OnUpdate();
    }
    protected virtual void OnUpdate()
    {
        //if we're at the start screen, wait for the player to press their any key
        //then invoke the start game event.
        if (StartMode)
        {
            // Any key at all starts the game, including Return; the return skips the chat check
            // further down, which would otherwise run this frame now that StartMode is false.
            if (Input.anyKeyDown)
            {
                StartGame();
                return;
            }
        }

        //if we're at the end game screen and we get the key input, reload the scene
        //to restart the game.
        if (EndGameMode && Input.GetKeyDown(KeyCode.F5))
        {
            // Restart goes through the static event, which the game manager subscribes to only on
            // the server; EndGameMode is cleared so that holding F5 raises it just once.
            if (WaveShooterManager3D.RestartGameEvent != null)
                WaveShooterManager3D.RestartGameEvent(this, new System.EventArgs());
            EndGameMode = false;
        }

        //if we're in an active game, we can handle input to popup and show the chat window
        //if we're connected to a multiplayer session.
        if (!EndGameMode && !StartMode)
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Enter only opens the chat and focuses the entry field; sending is left to
                // SendChatMessage.
                if (!ChatShown)
                {
                    ShowChatWindow(true); 
                }
            }
    }

    /// <summary>
    /// We handle the On Score Changed event to update our HUD's score text field.  We can
    /// also use this to show a visible point's increase bonus by triggering a Particle effect or
    /// showing an animated text field.
    /// </summary>
    /// <param name="sender">The object which invoked the event.</param>
    /// <param name="e">The event's arguments, such as the </param>
    protected override void OnScoreChanged(object sender, ValueChangedEventArgs e)
    {
        // e.Value is formatted as given, so a score of 120 shows "Score: 120".
        ScoreTextField.text = string.Format("Score: {0}", e.Value);
    }

    /// <summary>
    /// We handle the On Lives Changed event to update our HUD's lives text field.
    /// </summary>
    /// <param name="sender">The object which invoked the event.</param>
    /// <param name="e">the currecnt lives and max lives the player can use.</param>
    protected override void OnLivesChanged(object sender, PlayerStatChangedEventArgs e)
    {
        LivesTextField.text = string.Format("Lives: {0} / {1}", e.Current, e.MaxValue);
    }

    /// <summary>
    /// We handle the on player health changed event to update our HUD's health
    /// display, such as using a health bubble display by controlling the fill amount
    /// of a UGUI image component.
    /// </summary>
    /// <param name="sender">The object which invoked the event.</param>
    /// <param name="e">the player's current health and max health values.</param>
    protected override void OnPlayerHealthChanged(object sender, PlayerStatChangedEventArgs e)
    {
        // The fill is current over max, for example 40 / 100 gives 0.4; a MaxValue of zero would
        // not give a usable fill.
        HealthBubbleFiller.fillAmount = e.Current / e.MaxValue;
    }

    /// <summary>
    /// We handle the on player lives changed event to update our HUD's lives display
    /// with the new lives amount.
    /// </summary>
    /// <param name="lives">the new lives amount</param>
    /// <param name="maxLives">the maximum possible lives allowed for the player.</param>
    public void UpdateLives(int lives, int maxLives)
    {
        LivesTextField.text = string.Format("Lives: {0} / {1}", lives, maxLives);
    }

    /// <summary>
    /// We handle the on wave complete event by displaying the End Game Screen and record
    /// the player score as a new high score if one was set.
    /// </summary>
    /// <param name="score">the score that the player has attained.</param>
    /// <param name="time">the time that the player has been playing.</param>
    public void OnGameOver(int score, float time)
    {
        // Setting this first lets F5 restart the game from the next frame on.
        EndGameMode = true;

        //since we're at the end game screen show the cursor
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        // The time is printed unrounded, so 83.4567 seconds shows every digit.
        EndGameScoreField.text = string.Format("You scored {0} points in {1} seconds.", score, time);

        // With no saved values the high score reads as 0 by "nobody", so any positive score is a
        // new record.
        int oldHighscore = PlayerPrefs.GetInt(_highscoreValueName, 0);
        string oldHighscoreUsername = PlayerPrefs.GetString(_highscoreUsernameName, "nobody");
        
        // Only a strictly higher score is saved; the old name is cleared with it and the new one
        // is stored later by OnEnterUsername, so until it is entered the record reads nobody.
        if(score > oldHighscore)
        {
            HighScoreTextField.text = string.Format("You have beat the current highscore of {0} set by {1}.", oldHighscore, oldHighscoreUsername);

            //set the new high score value for local high scores checks only.  In a more 
            //complex system we would submit an HTTP post to a MySQL/PHP database or Azure/Firebase
            //cloud to check if our local high score metric beats the globally set leaderboards for the game.
            PlayerPrefs.SetInt(_highscoreValueName, score);
            PlayerPrefs.DeleteKey(_highscoreUsernameName);
            // The name field appears only on a new record.
            UsernameInputField.gameObject.SetActive(true);
        }
        else if(score == oldHighscore)
        {
            HighScoreTextField.text = string.Format("You're tied with {0} with the highscore of {1}.", oldHighscoreUsername, oldHighscore);
        }
        else
        {
            HighScoreTextField.text = string.Format("Current highscore is {0} by {1}.", oldHighscore, oldHighscoreUsername);
        }

        if (EndGameScreenGroup != null)
            StartCoroutine(FadeGroup(EndGameScreenGroup, FadeInSpeed, true));
    }

    /// <summary>
    /// If we run into situations where we need a local high score entry use
    /// the user's input, cache it for local high score usage.
    /// NOTE: This functionality (and associated UI Elements) can and should be removed
    /// when using a cloud-based MySQL/PHP wrapper or Cloud cache such as that provided by Microsoft
    /// Azure or Google/Firebase's Firestore system for keeping your high scores globally accessible in the
    /// the manner as modern video games.
    /// </summary>
    /// <param name="value">The user's player name that is used for high score submissions.</param>
    public void OnEnterUsername(string value)
    {
        PlayerPrefs.SetString(_highscoreUsernameName, value);
    }

    /// <summary>
    /// Simple UGUI UI Fader for CanvasGroup components - the FadeSpeed value
    /// should be in the 5-20 range for default behavior.  Also you should only run this
    /// on unscaled time since your pausing the game (its okay to just fade based on the game's current
    /// fixed updated for a more synchronous game tick effect)
    /// </summary>
    /// <param name="Group">Reference to the CanvasGroup component to fade in/out.</param>
    /// <param name="FadeSpeed">How fast should it fade in our out - typically satisfactory values are in the 5-20 range.</param>
    /// <param name="FadeIn">should we fade in or out</param>
    /// <returns></returns>
    public IEnumerator FadeGroup(CanvasGroup Group, float FadeSpeed, bool FadeIn = true)
    {
        // With no group or a speed of zero or less, the routine waits one frame and ends without
        // touching alpha or interactivity.
        if(Group != null && FadeSpeed > 0)
        {
            //the target fade amount either fading in or out
            float targetAmount = 1f;
            // Lerp only gets closer to the target and never reaches it, so the snap below within
            // 0.02 is what lets the loop end.
            if (!FadeIn)
                targetAmount = 0f;

            //loop until we fade completely in our out.
            while(Group.alpha != targetAmount)
            {
                //process the current transition based on what we want to do
                //this needs to be unscaled time since we're pausing the game right now (in this state)
                Group.alpha = Mathf.Lerp(Group.alpha, targetAmount, Time.unscaledDeltaTime * FadeSpeed);

                //set the limits to ensure we fade in and out completely
                if ((targetAmount == 1 && Group.alpha > .98f) || (targetAmount == 0 && Group.alpha < .02f))
                        Group.alpha = targetAmount;

                // The steps use unscaled time but wait for the fixed step; that wait follows the
                // time scale, so the fade can stall if the time scale is zero.
                yield return new WaitForFixedUpdate();
            }

            //set if we make this canvas group interactable and be able to accept raycasts.
            if(Group.alpha == targetAmount)
            {
                // Interactivity is switched only once the fade finishes, so a group fading in
                // takes no clicks until it is fully shown.
                if(targetAmount == 0)
                {
                    Group.blocksRaycasts = false;
                    Group.interactable = false;
                }
                else
                {
                    Group.blocksRaycasts = true;
                    Group.interactable = true;
                }
            }
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// We handle the on Start Game button press event by fading out the start screen and
    /// enabling the game controller and player controllers.
    /// </summary>
    public void StartGame()
    {
        // Cleared first so that a key held during the fade cannot start the game a second time.
        StartMode = false;

        // Fades the end screen out whenever it is at all visible.
        if (EndGameScreenGroup != null && EndGameScreenGroup.alpha > 0)
            StartCoroutine(FadeGroup(EndGameScreenGroup, FadeOutSpeed, false));

        //given our current UGUI animator, turn off the start screen
        if (StartScreenGroup != null)
            StartCoroutine(FadeGroup(StartScreenGroup, FadeOutSpeed, false));

        //invoke the start game event to notify the game manager to start the game
        if (WaveShooterManager3D.StartGameEvent != null)
            WaveShooterManager3D.StartGameEvent(this, new System.EventArgs());

        //reset the player's character position to the spawn point to avoid weird behaviors when
        //using the WASD keys accidently before the game starts.
        if (BaseInputManager.ActionEvent != null)
            BaseInputManager.ActionEvent(this, new PlayerActionEventArgs(PlayerActions.SpawnDone));
    }

    /// <summary>
    /// Entry point for all other clients/players in a multiplayer session to
    /// receive a chat message from a particular player in the server.
    /// </summary>
    /// <param name="message">the message from the other player.</param>
    public virtual void ReceiveChatMessage(string message)
    {
        if(ChatEntryPrefab != null && ChatQueueContentNode != null)
        {
            // Each message adds a new entry under the content node; none are ever removed here, so
            // the list keeps growing.
            GameObject entry = GameObject.Instantiate(ChatEntryPrefab);
            if(entry != null)
            {
                Text entryText = entry.GetComponent<Text>();
                if(entryText != null)
                {
                    entryText.text = message;
                    // The entry is parented only after its text is set, and only if the prefab has
                    // a Text component; otherwise the new object is left unparented in the scene.
                    entry.transform.SetParent(ChatQueueContentNode);

                    //show the window because we got a new messge.
                    ShowChatWindow();
                }
            }
        }
    }

    /// <summary>
    /// This is our entry point for chat windows, if its not already
    /// visible, then show it.  We additionally handle if its partially visible
    /// as well.
    /// </summary>
    public virtual void ShowChatWindow(bool MessageEntry = false)
    {
        if(ChatWindowGroup != null)
        {
            //if the chat window is transparent
            if (!ChatShown || ChatWindowGroup.alpha != 1)
                StartCoroutine(ManageChatFade());

            //if the player did not press enter and key-in the chat
            //then fade out the chat window asynchronously.
            if(!MessageEntry)
                StartCoroutine(ChatWindowCoolDown(ChatCoolDownTime));
            else
                StartCoroutine(FocusOnChatEntry());
            
        }
    }

    /// <summary>
    /// This is the exit point to partially fade out the chat window again
    /// until the next or new possible message comes in.
    /// </summary>
    /// <param name="delay"></param>
    public virtual void HideChatWindow(float delay = 7f)
    {
        // Only hides a window already marked as fully shown; a hide asked for during a fade-in is
        // dropped.
        if(ChatWindowGroup != null && ChatShown)
        {
            StartCoroutine(ManageChatFade(false, delay));
        }
    }

    /// <summary>
    /// We enforce an invisibility cooldown for the Online Chat Window when we
    /// are not typing so that we only show notifications and not a visual distraction
    /// while we are playing the game, which is the main focus.
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    protected IEnumerator ChatWindowCoolDown(float delay = 7f)
    {
        // Real time is used so that the cooldown still runs with the game paused.
        yield return new WaitForSecondsRealtime(delay);

        // The total wait before hiding is ChatCoolDownTime plus FadeOutDelay, 7 + 7 = 14 seconds
        // by default.
        HideChatWindow(FadeOutDelay);
    }

    protected IEnumerator ManageChatFade(bool FadeIn = true, float delay = 0f)
    {
        if (delay > 0)
        {
            yield return new WaitForSecondsRealtime(delay);
        }

        float targetAmount = 1f;
        if (!FadeIn)
            targetAmount = 0f;

        while(ChatWindowGroup.alpha != targetAmount)
        {
            // Unlike FadeGroup this uses scaled time, so the chat does not fade while the time
            // scale is zero.
            ChatWindowGroup.alpha = Mathf.Lerp(ChatWindowGroup.alpha, targetAmount, Time.deltaTime * 5f);

            if ((targetAmount == 1 && ChatWindowGroup.alpha > .98f) || (targetAmount == 0 && ChatWindowGroup.alpha < .02f))
                ChatWindowGroup.alpha = targetAmount;

            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForEndOfFrame();

        // The final state is set outright, so ChatShown matches the visible state even if another
        // fade changed alpha in between.
        if(targetAmount == 1)
        {
            ChatShown = true;
            ChatWindowGroup.alpha = 1;
            ChatWindowGroup.interactable = true;
            ChatWindowGroup.blocksRaycasts = true;
        }
        else
        {
            ChatShown = false;
            ChatWindowGroup.alpha = 0;
            ChatWindowGroup.interactable = false;
            ChatWindowGroup.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// We handle moving the input focus cursor to the chat entry
    /// field for eventual typing input/sending.
    /// </summary>
    public IEnumerator FocusOnChatEntry()
    {
        // The short real-time delay is there because the Enter press that opened the chat is still
        // being handled.
        yield return new WaitForSecondsRealtime(0.25f);

        //ensure the cursor is locked in window and visible
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;

        if (ChatEntryField != null)
        {
            //primary State Management
            ChatEntryField.Select();
            ChatEntryField.ActivateInputField();

            //secondary State  for Unity Shenanigans - but helps
            EventSystem.current.SetSelectedGameObject(ChatEntryField.gameObject,null);
            ChatEntryField.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }

    /// <summary>
    /// This is the exit point for chat messages being sent out to
    /// the remote client / player when in a multiplayer session.
    /// </summary>
    public virtual void SendChatMessage()
    {
        if(ChatEntryField != null)
        {
            // Only the local player's command is sent, and only the first one found.
            PlayerController3D[] players = GameObject.FindObjectsOfType<PlayerController3D>();
            // An empty field sends nothing.
            if(players != null && players.Length > 0 && !string.IsNullOrEmpty(ChatEntryField.text))
            {
                foreach(PlayerController3D player in players)
                {
                    if(player.isLocalPlayer)
                    {
                        player.CmdSendChatMessage(ChatEntryField.text);
                        break;
                    }
                }
                
            }

            //clear the chat entry field after we successfully send a message
            ChatEntryField.text = "";
            ChatEntryField.DeactivateInputField();
        }

        StartCoroutine(ChatWindowCoolDown(ChatCoolDownTime));
    }
}
