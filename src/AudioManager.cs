using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music tracks and the sound effects, and keeps both volumes.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Names the music tracks; each value is an index into musicTracks.
    /// </summary>
    public enum Music
    {
        Match,
        Main
    }

    public static AudioManager Instance;

    public AudioSource musicSource;
    public AudioSource[] soundSources;
    public AudioClip[] musicTracks;
    /// <summary>
    /// Sound effects, looked up by the clip's name.
    /// </summary>
    public AudioClip[] sounds;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A track that is already on the music source is left as it is, so moving between menus does
    /// not restart the menu music.
    /// </summary>
    public void PlayMusic(int musicIndex)
    {
        if (musicSource.clip != musicTracks[musicIndex])
        {
            musicSource.clip = musicTracks[musicIndex];
            musicSource.Play();
        }
    }

    public void PlayMusic(Music music)
    {
        PlayMusic((int)music);
    }

    public void PlaySound(string soundName)
    {
        AudioClip clip = GetSound(soundName);
        if (clip != null)
            PlayClip(clip);
    }

    /// <summary>
    /// The music stops while the sound plays and starts again after it.
    /// </summary>
    public void PlaySoundAndSilenceMusic(string soundName)
    {
        AudioClip clip = GetSound(soundName);
        if (clip != null)
        {
            PlayClip(clip);
            StartCoroutine(SilenceMusic(clip.length));
        }
    }

    /// <summary>
    /// Plays on the first effects source that is not playing; when all are busy, on the first one.
    /// </summary>
    void PlayClip(AudioClip clip)
    {
        AudioSource source = soundSources[0];
        for (int i = 0; i < soundSources.Length; i++)
        {
            if (!soundSources[i].isPlaying)
            {
                source = soundSources[i];
                break;
            }
        }
        source.clip = clip;
        source.Play();
    }

    IEnumerator SilenceMusic(float seconds)
    {
        musicSource.Stop();
        yield return new WaitForSeconds(seconds);
        musicSource.Play();
    }

    AudioClip GetSound(string soundName)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == soundName)
                return sounds[i];
        }
        Debug.Log("Sound not found: " + soundName);
        return null;
    }

    public void SetMusicVolume(float volume)
    {
        musicSource.volume = volume;
    }

    public void SetSoundVolume(float volume)
    {
        for (int i = 0; i < soundSources.Length; i++)
            soundSources[i].volume = volume;
    }

    /// <summary>
    /// Writes the keys that SaveManager reads back when a save exists.
    /// </summary>
    public void Save()
    {
        SaveManager.Instance.RelentlessSave(musicSource.volume, SaveManager.identifier + "music_volume");
        SaveManager.Instance.RelentlessSave(soundSources[0].volume, SaveManager.identifier + "sound_volume");
    }
}
