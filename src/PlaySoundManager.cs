/*
 * Plays the game's sounds and background music from GameConfig.ResourcesPath_Music. It lives on
 * one object kept across scene loads (made on first use if no scene holds one; a later copy
 * removes itself, and the kept one takes up the saved options again, which a cleared save may have
 * reset), with one looping music source and one source for effects.
 * The saved options (PlayerPrefsTool.Option_Sound / Option_Music, on unless turned off) mute each
 * source; SetSound and SetMusic switch them when the player changes an option.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaySoundManager : MonoBehaviour
{
    private static PlaySoundManager instance;

    public static PlaySoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                new GameObject("PlaySoundManager").AddComponent<PlaySoundManager>();
            }
            return instance;
        }
    }

    private AudioSource musicSource;
    private AudioSource soundSource;
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            instance.ApplyOptions();
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
        ApplyOptions();
    }

    private void ApplyOptions()
    {
        SetSound(PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Sound, true));
        SetMusic(PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Music, true));
    }

    /// <summary>
    /// Plays an effect once over whatever else plays; nothing while sound is off.
    /// </summary>
    public void PlayAudio(string name, float volume = 1f)
    {
        if (soundSource.mute)
        {
            return;
        }
        AudioClip clip = GetClip(name);
        if (clip != null)
        {
            soundSource.PlayOneShot(clip, volume);
        }
    }

    /// <summary>
    /// Replaces the background music and loops it; while music is off it runs muted.
    /// </summary>
    public void PlayMusic(string name)
    {
        AudioClip clip = GetClip(name);
        if (clip == null)
        {
            return;
        }
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void SetSound(bool isOn)
    {
        soundSource.mute = !isOn;
    }

    public void SetMusic(bool isOn)
    {
        musicSource.mute = !isOn;
    }

    private AudioClip GetClip(string name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = ResourceManager.Load<AudioClip>(GameConfig.ResourcesPath_Music + name);
            clips[name] = clip;
        }
        return clip;
    }
}
