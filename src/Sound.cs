/*
 * Inspector settings for one named clip, and source holds the AudioSource that plays it once the
 * manager creates it at runtime.
 */
using UnityEngine.Audio;
using UnityEngine;

[System.Serializable]
public class Sound {
    public string name;

    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume = 1f;
    
    [Range(.1f, 3f)]
    public float pitch = 1f;

    [HideInInspector]
    public AudioSource source;

}
