using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Pause, mute and music.
/// </summary>
public class AudioTests
{
    // Job 13: P pauses time and both mixers; a second P undoes both.
    [Fact]
    public void PauseKeyPausesTimeAndMixersAndASecondPressUndoesBoth()
    {
        Play.Example();
        Play.Press(KeyCode.Space);
        string paused = Play.Output(() => Play.Press(KeyCode.P));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("mixer Main -> Paused", paused);
        Assert.Contains("mixer SFX -> Paused", paused);
        string unpaused = Play.Output(() => Play.Press(KeyCode.P));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("mixer Main -> Unpaused", unpaused);
        Assert.Contains("mixer SFX -> Unpaused", unpaused);
    }

    private static float MasterVolume(AudioMixer mixer)
    {
        float level;
        mixer.GetFloat("MasterVolume", out level);
        return level;
    }

    // Job 13: M drops MasterVolume to -80 dB and a second M restores it, also after a reload.
    [Fact]
    public void MuteKeyTogglesTheMasterVolumeAcrossReloads()
    {
        Play.Example();
        AudioMixer mixer = Play.Find<BaseAudioManager>().MainMixer;
        mixer.SetFloat("MasterVolume", -5f);
        Play.Press(KeyCode.M);
        Assert.Equal(-80f, MasterVolume(mixer));
        Play.Press(KeyCode.M);
        Assert.Equal(-5f, MasterVolume(mixer));

        SceneManager.LoadScene(0);
        Play.Press(KeyCode.M);
        Assert.Equal(-80f, MasterVolume(mixer));
        Play.Press(KeyCode.M);
        Assert.Equal(-5f, MasterVolume(mixer));
    }

    // Job 14: the audio manager plays random music clips one after another.
    [Fact]
    public void MusicClipsPlayOneAfterAnother()
    {
        Play.Scene(() =>
        {
            BaseAudioManager audio = Play.Object("Audio", Vector3.zero, typeof(AudioSource), typeof(BaseAudioManager)).GetComponent<BaseAudioManager>();
            audio.MusicClips.Add(AudioClip.Create("Tune A", 44100, 1, 44100, false));
            audio.MusicClips.Add(AudioClip.Create("Tune B", 44100, 1, 44100, false));
        });
        string output = Play.Output(() => Play.Seconds(2.5f));
        Assert.Equal(3, output.Split(" plays Tune ").Length - 1);
    }
}
