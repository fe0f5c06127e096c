/*
 * Plays sounds by name: the inspector list of entries is indexed by key at Start, and each Play
 * call picks a clip from the entry, applies random pitch and volume jitter unless the caller
 * supplies them, and hands the clip to AudioPool, returning the AudioSource it gives back. Play
 * cannot be used before Start has built the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioSelector : MonoBehaviour
{
    [SerializeField]
    private AudioClipEntry[] clipsEntry;
    private Dictionary<string, AudioClipEntry> clips;

    private void Start()
    {
        clips = new Dictionary<string, AudioClipEntry>();

        foreach (var entry in clipsEntry)
        {
            // Dictionary.Add throws on a repeated key, so every entry key must be unique.
            clips.Add(entry.key, entry);
        }

        clipsEntry = null;
    }

    public void PlayUI(string key)
    {
        Play(key);
    }

    public AudioSource Play(string key)
    {
        var entry = clips[key];
        // Random.Range with int bounds excludes the upper bound, so the index always falls on an
        // existing clip.
        return this.Play(key, UnityEngine.Random.Range(0, entry.clips.Length));
    }

    public AudioSource Play(string key, int index)
    {
        var entry = clips[key];
        // Jitter is uniform in [base - offset, base + offset]; e.g. basePitch 1, pitchOffset 0.1
        // and Random.value 0.75 give 1 + 0.5 * 0.1 = 1.05. An offset of zero or less leaves the
        // base value unchanged.
        var pitch = entry.basePitch + (entry.pitchOffset > 0 ? (UnityEngine.Random.value - 0.5f) * 2 * entry.pitchOffset : 0f);
        var volume = entry.baseVolume + (entry.volumeOffset > 0 ? (UnityEngine.Random.value - 0.5f) * 2 * entry.volumeOffset : 0f);
        return AudioPool.PlayAudioClip(entry.clips[index], pitch, volume, entry.loop);
    }

    public AudioSource Play(string key, float pitch)
    {
        var entry = clips[key];
        // The caller's pitch is used as given, but volume still gets the entry's jitter.
        var volume = entry.baseVolume + (entry.volumeOffset > 0 ? (UnityEngine.Random.value - 0.5f) * 2 * entry.volumeOffset : 0f);
        return AudioPool.PlayAudioClip(entry.clips[UnityEngine.Random.Range(0, entry.clips.Length)], pitch, volume, entry.loop);
    }

    public AudioSource Play(string key, float pitch, float volume)
    {
        var entry = clips[key];
        return AudioPool.PlayAudioClip(entry.clips[UnityEngine.Random.Range(0, entry.clips.Length)], pitch, volume, entry.loop);
    }
}

[Serializable]
public class AudioClipEntry
{
    [SerializeField]
    public string key;

    [SerializeField]
    public AudioClip[] clips;

    [SerializeField]
    public float pitchOffset;

    [SerializeField]
    public float volumeOffset;

    [SerializeField]
    public bool loop;

    [SerializeField]
    public float basePitch = 1f;

    [SerializeField]
    public float baseVolume = 1f;
}
