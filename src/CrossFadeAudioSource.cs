using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music on one of two sources. Play(name) fades the named clip in on the silent source
/// while the other fades out and stops.
/// </summary>
public class CrossFadeAudioSource : MonoBehaviour
{
    public AudioClip[] clips;
    public float fadeTime = 2f;

    AudioSource[] sources;
    int current;

    void Start()
    {
        sources = new AudioSource[] { gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>() };

        sources[0].clip = clips[0];
        sources[0].volume = AudioOptions.maxMusicVolume;
        sources[0].loop = true;
        sources[0].Play();
    }

    public void Play(string clipName)
    {
        AudioSource from = sources[current];
        current = 1 - current;
        AudioSource to = sources[current];

        to.clip = System.Array.Find(clips, clip => clip.name == clipName);
        to.volume = 0;
        to.loop = true;
        to.Play();

        StartCoroutine(Fade(from, to));
    }

    IEnumerator Fade(AudioSource from, AudioSource to)
    {
        float startVolume = from.volume;
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            to.volume = Mathf.Lerp(0, AudioOptions.maxMusicVolume, t / fadeTime);
            from.volume = Mathf.Lerp(startVolume, 0, t / fadeTime);
            yield return null;
        }

        to.volume = AudioOptions.maxMusicVolume;
        from.volume = 0;
        from.Stop();
    }
}
