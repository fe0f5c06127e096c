using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the AudioSources that AudioSelector plays its clips on. A source that is still playing is
/// never reused; when all are busy, one more is added.
/// </summary>
public class AudioPool : MonoBehaviour
{
    private static AudioPool instance;
    private List<AudioSource> sources = new List<AudioSource>();

    private void Awake()
    {
        instance = this;
    }

    public static AudioSource PlayAudioClip(AudioClip clip, float pitch, float volume, bool loop)
    {
        AudioSource source = instance.sources.Find(s => !s.isPlaying);

        if (source == null)
        {
            source = instance.gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            instance.sources.Add(source);
        }

        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        return source;
    }
}
