/*
 * Plays a clip on a new object that is destroyed after the clip's length, so the sound keeps
 * playing even if the object that asked for it goes away.
 */
using UnityEngine;

public static class SoundManager
{
    public static void PlayOneShot(AudioClip clip, float volume)
    {
        var obj = new GameObject();
        var audio = obj.AddComponent<AudioSource>();
        audio.clip = clip;
        audio.PlayOneShot(clip, volume);
        Object.Destroy(obj, clip.length);
    }
}
