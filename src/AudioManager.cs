/*
 * Keeps a serialized list of sounds, gives each its own AudioSource on this object during Awake,
 * and plays them by clip or by clip name, using the first matching entry and logging a warning
 * when none matches. Mixer helpers write exposed mixer parameters, and the mute helpers only ever
 * write 0 or -80. When the application pauses, every playing source is paused and remembered, and
 * on resume only those remembered sources play again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : PlayFab.Internal.SingletonMonoBehaviour<AudioManager>
{
    /// <summary>
    /// Each entry's Source is filled in by Awake, so the play and lookup methods depend on Awake
    /// having run first.
    /// </summary>
    [SerializeField] Sound[] _sounds;
    [SerializeField] [Space][Header("Audio Mixers")]  private AudioMixer m_AudioMixer;
    List<Sound> _pausedSounds;
    public AudioMixer Audio => m_AudioMixer;
    void Awake()
    {
        for (int i = 0; i < _sounds.Length; i++)
        {
            _sounds[i].Source = gameObject.AddComponent<AudioSource>();
            _sounds[i].Source.playOnAwake = _sounds[i].PlayOnAwake;
            _sounds[i].Source.clip = _sounds[i].Clip;

            // Only the first group that matches MixerGroupName is used; with no match the source
            // keeps its default output.
            if (m_AudioMixer.FindMatchingGroups(_sounds[i].MixerGroupName).Length > 0)
            {
                _sounds[i].Source.outputAudioMixerGroup = m_AudioMixer.FindMatchingGroups(_sounds[i].MixerGroupName)[0];
            }
            _sounds[i].Source.volume = _sounds[i].Volume;
            _sounds[i].Source.pitch = _sounds[i].Pitch;
            _sounds[i].Source.loop = _sounds[i].Loop;

        }
    }
    public void PlaySound(AudioClip clip)
    {
        Sound sound = Array.Find(_sounds, sound => sound.Clip == clip);
        if (sound == null)
        {
            Debug.LogWarning("Sound :" + clip.name + " not found!");
            return;
        }
        sound.Source.Play();
    }

    public void PlaySound(string name)
    {
        // Matching compares clip names, so two entries whose clips share a name resolve to the
        // first one in the array.
        Sound sound = Array.Find(_sounds, sound => sound.Clip.name == name);
        if (sound == null)
        {
            Debug.LogWarning("Sound :" + name + " not found!");
            return;
        }
        sound.Source.Play();
    }

    public AudioSource GetAudioSourceByName(string name)
    {
        Sound sound = Array.Find(_sounds, sound => sound.Clip.name == name);
        if (sound == null)
        {
            Debug.LogWarning("Sound :" + name + " not found!");
            return null;
        }
        return sound.Source;
    }
    public void SetMixerVolume(AudioMixer mixer,string exposedParameterName,float volume = 1)
    {
        mixer.SetFloat(exposedParameterName, volume);
    }

    public void SetMuteMixerVolume(AudioMixer mixer, string exposedParameterName, bool isOn)
    {
        if (isOn)
        {
            mixer.SetFloat(exposedParameterName, 0);
        }
        else
        {
            mixer.SetFloat(exposedParameterName, -80);
        }
    }
    public void SetMuteMixerVolume(string exposedParameterName, bool isOn)
    {
        if (isOn)
        {
            m_AudioMixer.SetFloat(exposedParameterName, 0);
        }
        else
        {
            m_AudioMixer.SetFloat(exposedParameterName, -80);
        }
    }

    void PauseAllPlayedSounds()
    {
        // A fresh list replaces the previous one on each pause, so only sounds that were playing
        // at this pause are resumed.
        _pausedSounds = new List<Sound>();
        for (int i = 0; i < _sounds.Length; i++)
        {
            if (_sounds[i].Source.isPlaying)
            {
                _sounds[i].Source.Pause();
                _pausedSounds.Add(_sounds[i]);
            }
        }
    }
    void PlayAllPausedSounds()
    {
        // The list stays null until the first pause, so a resume without an earlier pause does
        // nothing.
        if (_pausedSounds == null)
            return;

        for(int i = 0; i < _pausedSounds.Count; i++)
        {
            _pausedSounds[i].Source.Play();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            PauseAllPlayedSounds();
        }
        else
        {
            PlayAllPausedSounds();
        }
    }

    IEnumerator PlaySoundInQueue(string firstSoundName, string secondSoundName)
    {
        PlaySound(firstSoundName);
        // The second sound starts only after the first one's source stops playing, which WaitUntil
        // checks once per frame.
        yield return new WaitUntil(()=> !GetAudioSourceByName(firstSoundName).isPlaying);
        PlaySound(secondSoundName);
    }
}
