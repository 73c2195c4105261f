using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects while sfx is on, and keeps the music playing only while music
/// is on.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    public enum ID
    {
        DropWaterTap,
        DropWaterTapStop,
        RefillWater,
        RefillWaterStop,
        Explosion
    }

    /// <summary>
    /// One source per ID, in the order of ID, each holding that sound's clip.
    /// </summary>
    public List<AudioSource> Sounds;
    public AudioSource Music;

    void Awake()
    {
        Dependencies.Set(this);
    }

    public void Play(ID id)
    {
        if (AudioSettings.SfxEnabled)
        {
            Sounds[(int)id].Play();
        }
    }

    void Update()
    {
        if (AudioSettings.MusicEnabled && !Music.isPlaying)
        {
            Music.Play();
        }
        else if (!AudioSettings.MusicEnabled && Music.isPlaying)
        {
            Music.Stop();
        }
    }
}
