using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
/// <summary>
/// BaseAudioManager.cs 
/// This class handles mixer snapshot transitions between pausing and unpausing, muting and music playback.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BaseAudioManager : MonoBehaviour
{
    /// <summary>
    /// Static event: every audio manager that exists receives every state change, including ones it
    /// raised.
    /// </summary>
    public static System.EventHandler<AudioStateEventArgs> AudioStateChangeEvent = null;
    #region FIELDS

    [Header("Audio Mixer Properties")]
    /// <summary>
    /// We expect an AudioMixer Asset Dependancy to be attached to this field.
    /// </summary>
    [Tooltip("The Main Audio Mixer for the game.")]
    public AudioMixer MainMixer;
    /// <summary>
    /// Attach the UnPaused Snapshot of the Main Audio Mixer.
    /// </summary>
    [Tooltip("The Unpaused Snapshot for the main Audio Mixer")]
    public AudioMixerSnapshot MainUnpausedSnapshot;
    /// <summary>
    /// Attach the Paused Snapshot of the Main Audio Mixer.
    /// </summary>
    [Tooltip("The Paused Snapshot for the main Audio Mixer")]
    public AudioMixerSnapshot MainPausedSnapshot;
    /// <summary>
    /// SFX used in Game.
    /// </summary>
    [Tooltip("The Sound FX (SFX) mixer for the game")]
    [Space]
    public AudioMixer SFXMixer;
    /// <summary>
    /// Attach the UnPaused Snapshot of the SFX Audio Mixer.
    /// </summary>
    [Tooltip("The Unpaused Snapshot for the SFX Mixer")]
    public AudioMixerSnapshot SFXUnpausedSnapshot;
    /// <summary>
    /// Attach the Paused Snapshot of the SFX Audio Mixer.
    /// </summary>
    [Tooltip("The Paused Snapshot for the SFX Mixer")]
    public AudioMixerSnapshot SFXPausedSnapshot;

    /// <summary>
    /// Attach the music source of this game instance!
    /// </summary>
    public AudioSource MusicSource;
    [Header("Music Properties")]
    public List<AudioClip> MusicClips = new List<AudioClip>();
    /// <summary>
    /// Tracks the mute toggle on its own, apart from _crntAudioState.
    /// </summary>
    protected bool _muted = false;
    /// <summary>
    /// Which state is the game being played at?
    /// </summary>
    protected AudioState _crntAudioState = AudioState.Unpaused;
    /// <summary>
    /// Master volume level stored before muting.
    /// </summary>
    protected float _mainVolumeLevel = 0.0f;
    /// <summary>
    /// Is a music track currently playing?
    /// </summary>
    protected bool MusicPlaying = false;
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

    private void LateUpdate()
    {
        OnLateUpdate();
    }
    /// <summary>
    /// Subscribes in Awake so a Pause or Mute raised in the first frame is still heard.
    /// </summary>
    protected virtual void OnAwake()
    {
        //Subscribe a handler, our AudoState EventHandler. TO THE STATIC EVENT Callback!
        AudioStateChangeEvent += OnAudioStateChanged;
        //Get a Reference to our Input Events!
        BaseInputManager.ActionEvent += OnPlayerActionEvent;   //BaseInputManager.CS
        // Falls back to the required AudioSource on this object.
        if (MusicSource == null)
            MusicSource = GetComponent<AudioSource>();
        //Ambient Music Source. Can be changed in-game to reflect current scene.
    }

    protected virtual void OnStart()
    {

    }

    /// <summary>
    /// The events are static, so without this a destroyed manager would keep receiving them.
    /// </summary>
    protected virtual void OnDestroy()
    {
        AudioStateChangeEvent -= OnAudioStateChanged;
        BaseInputManager.ActionEvent -= OnPlayerActionEvent;
    }
    protected virtual void OnUpdate()
    {
        HandleMusic();
    }
    protected virtual void OnLateUpdate()
    {

    }
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected virtual void OnAudioStateChanged(object sender, AudioStateEventArgs e)
    {
        //Check if the event was raised and the newstate is different to the currentstate.
        if (e != null && e.NewState != _crntAudioState)
        {
            //Check the new state of the game.
            switch (e.NewState)
            {
                case AudioState.Unpaused:
                    _crntAudioState = AudioState.Unpaused;
                    if (MainMixer != null)
                    {
                        // A single snapshot at weight 1 with zero time gives an instant switch.
                        MainMixer.TransitionToSnapshots(new AudioMixerSnapshot[] { MainUnpausedSnapshot }, new float[] { 1.0f }, 0.0f);
                    }
                    if (SFXMixer != null)
                    {
                        SFXMixer.TransitionToSnapshots(new AudioMixerSnapshot[] { SFXUnpausedSnapshot }, new float[] { 1.0f }, 0.0f);
                    }
                    break;
                case AudioState.Paused:
                    _crntAudioState = AudioState.Paused;
                    if (MainMixer != null)
                    {
                        MainMixer.TransitionToSnapshots(new AudioMixerSnapshot[] { MainPausedSnapshot }, new float[] { 1.0f }, 0.0f);
                    }
                    if (SFXMixer != null)
                    {
                        SFXMixer.TransitionToSnapshots(new AudioMixerSnapshot[] { SFXPausedSnapshot }, new float[] { 1.0f }, 0.0f);
                    }
                    break;
                case AudioState.Muted:
                    if (MainMixer != null)
                    {
                        // Muted works as a toggle: the first press saves the volume and drops it
                        // to -80 dB, the next puts it back.
                        if (!_muted)
                        {
                            // The mixer must expose a parameter named MasterVolume; if it does
                            // not, the saved level is what GetFloat writes out.
                            MainMixer.GetFloat("MasterVolume", out _mainVolumeLevel);
                            MainMixer.SetFloat("MasterVolume", -80.0f);
                            _muted = true;
                        }
                        else
                        {
                            MainMixer.SetFloat("MasterVolume", _mainVolumeLevel);
                            _muted = false;
                        }
                    }
                    break;
            }
        }
    }

    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPlayerActionEvent(object sender, PlayerActionEventArgs e)
    {
        // Mute sends Muted each time; the toggle in OnAudioStateChanged mutes or restores.
        if (e.Info == PlayerActions.Mute)
        {
            // Fires the static event directly; this object's handler was added in Awake, so
            // the event is not null here.
            AudioStateChangeEvent(this, new AudioStateEventArgs(AudioState.Muted));
        }
        if (e.Info == PlayerActions.Pause)
        {
            AudioStateChangeEvent(this, new AudioStateEventArgs(AudioState.Paused));
        }
        if (e.Info == PlayerActions.Unpause)
        {
            AudioStateChangeEvent(this, new AudioStateEventArgs(AudioState.Unpaused));
        }
    }

    protected virtual void HandleMusic()
    {
        // Compares the pause state, so a new track may still be rolled while the volume is muted.
        if (_crntAudioState != AudioState.Muted)
        {
            if (!MusicPlaying && MusicClips.Count > 0)
            {
                //If audio isnt muted then roll for a random clip
                StartCoroutine(PlayMusicTrack(MusicClips[Random.Range(0, MusicClips.Count)]));
            }
        }
    }

    protected virtual IEnumerator PlayMusicTrack(AudioClip target)
    {
        MusicPlaying = true;
        // PlayOneShot lets the clip run over any clip already on the source.
        MusicSource.PlayOneShot(target);
        // The wait is in real time, so pausing the time scale does not stretch the gap.
        yield return new WaitForSecondsRealtime(target.length);
        MusicPlaying = false;
    }
    #endregion
}
