/*
 * A single audio service with one looping music source and one source for overlapping effects;
 * both are added to the object if they are not assigned. Clips are loaded by name from
 * Resources/Sounds on first use and cached. The named helpers pass fixed clip names to PlayMusic
 * or PlaySoundFx, and the delayed overload waits in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource MusicSource;
    public AudioSource FxSource;
    Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        if (MusicSource == null)
            MusicSource = gameObject.AddComponent<AudioSource>();
        if (FxSource == null)
            FxSource = gameObject.AddComponent<AudioSource>();
        MusicSource.loop = true;
        MusicSource.volume = 0.5f;
    }

    AudioClip GetClip(string clipName)
    {
        AudioClip clip;
        // A failed load is cached as null too, so Resources is searched only once for a missing
        // clip. After that, PlaySoundFx skips the clip.
        if (!clips.TryGetValue(clipName, out clip))
        {
            clip = Resources.Load<AudioClip>("Sounds/" + clipName);
            clips[clipName] = clip;
        }
        return clip;
    }

    void PlayMusic(string clipName)
    {
        AudioClip clip = GetClip(clipName);
        // Requesting the track that is already playing does nothing, so the music does not restart
        // from the beginning.
        if (MusicSource.clip == clip && MusicSource.isPlaying)
            return;
        MusicSource.Stop();
        MusicSource.clip = clip;
        MusicSource.Play();
    }

    public void PlayGameMenuBG()
    {
        PlayMusic("menubg");
    }

    public void PlayGamePlayBG()
    {
        PlayMusic("gameplaybg");
    }

    public void PlaySoundFx(string clipName)
    {
        AudioClip clip = GetClip(clipName);
        if (clip == null)
            return;
        // PlayOneShot lets several effects overlap on the one FxSource without cutting each other
        // off.
        FxSource.PlayOneShot(clip);
    }

    public void PlaySoundFx(string clipName, float delay)
    {
        // A delay of zero or less plays at once instead of waiting at least a frame inside a
        // coroutine.
        if (delay <= 0)
            PlaySoundFx(clipName);
        else
            StartCoroutine(PlayDelayed(clipName, delay));
    }

    IEnumerator PlayDelayed(string clipName, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlaySoundFx(clipName);
    }

    public void PlayButtonClick()
    {
        PlaySoundFx("buttonclick");
    }

    public void CorrectWord()
    {
        PlaySoundFx("correctword");
    }

    public void CorrectWordButFound()
    {
        PlaySoundFx("alreadyfound");
    }

    public void WrongWord()
    {
        PlaySoundFx("wrongword");
    }

    public void PlayWordsGoToPuzzle()
    {
        PlaySoundFx("wordstopuzzle");
    }

    public void PlayIncreaseCoin(float delay)
    {
        PlaySoundFx("increasecoin", delay);
    }

    public void PlayIncreasePoint(float delay)
    {
        PlaySoundFx("increasepoint", delay);
    }
}
