using System;
using UnityEngine;

/// <summary>
/// One AudioManager entry. Source is created by AudioManager.Awake at run time, so it is not
/// serialized.
/// </summary>
[Serializable]
public class Sound
{
    public AudioClip Clip;
    public bool PlayOnAwake;
    public string MixerGroupName;
    public float Volume = 1f;
    public float Pitch = 1f;
    public bool Loop;
    [NonSerialized] public AudioSource Source;
}
