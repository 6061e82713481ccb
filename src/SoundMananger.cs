/*
 * Keeps a single sound manager that gives each configured Sound its own AudioSource in Awake, then
 * plays those sounds by name or by array index, either once or looping.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class SoundMananger : MonoBehaviour
{
    public Sound[] sounds;

    public static SoundMananger instance;
   
   void Awake() {
        if(instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
            return;
        }
   
       // Only the surviving instance builds sources, because a duplicate returns right after
       // Destroy.
       foreach (Sound s in sounds) {
           s.source = gameObject.AddComponent<AudioSource>();
           s.source.clip = s.clip;
           s.source.volume = s.volume;
           s.source.pitch = s.pitch;
       } 
   }
          
    public void Play (string name, float pitch = 1.0f, bool oneShot = false) {
        // Array.Find returns null when no name matches, so an unknown name throws on the next
        // line.
        Sound targetSound = Array.Find(sounds, sound => sound.name == name);
        // Every call writes its pitch argument, so a call that leaves pitch out resets it to 1.
        targetSound.pitch = pitch;
        targetSound.source.pitch = pitch;
        // A normal play does not loop, even on a source that PlayLoop left looping.
        targetSound.source.loop = false;

        if(oneShot)
              targetSound.source.PlayOneShot(targetSound.clip);
        else targetSound.source.Play();
   }
    
    /// <summary>
    /// Indexes sounds directly and keeps whatever pitch the source already had.
    /// </summary>
    public void Play (int soundId) {
        Sound s = this.sounds[soundId];
        s.source.loop = false;
        s.source.Play();
    }
   
    /// <summary>
    /// Returns the Sound so the caller keeps hold of its looping AudioSource.
    /// </summary>
    public Sound PlayLoop(string name, float pitch = 1.0f) {
       Sound s = Array.Find(sounds, sound => sound.name == name);
       s.pitch = pitch;
       s.source.pitch = pitch;
       s.source.loop = true;
       s.source.Play();
       return s;
   }
}
