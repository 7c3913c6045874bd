using System.Collections;
using UnityEngine;

/// <summary>
/// Music plays on one looping source and effects as one-shots on another. The music and sound
/// choices saved by PlayerSettingManager are applied when the controller wakes; the settings
/// panel changes them through PlayerBGMVolume and SoundEffectVolume (1 on, 0 off).
/// </summary>
public class AudioController : SingleTonBase<AudioController>
{
    [SerializeField]
    private AudioSource bgmSource;
    [SerializeField]
    private AudioSource soundSource;
    [SerializeField]
    private float fadeTime = 0.5f;

    private string bgmPath;
    private float bgmVolume = 1;
    private float playerBGMVolume = 1;
    private float soundEffectVolume = 1;
    private bool bgmPaused;
    private Coroutine fadeCoroutine;

    public float PlayerBGMVolume
    {
        get { return playerBGMVolume; }
        set
        {
            playerBGMVolume = value;
            if (fadeCoroutine == null)
            {
                bgmSource.volume = bgmVolume * playerBGMVolume;
            }
        }
    }

    public float SoundEffectVolume
    {
        get { return soundEffectVolume; }
        set
        {
            soundEffectVolume = value;
            soundSource.volume = soundEffectVolume;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (bgmSource == null)
        {
            bgmSource = gameObject.AddComponent<AudioSource>();
        }
        if (soundSource == null)
        {
            soundSource = gameObject.AddComponent<AudioSource>();
        }
        PlayerBGMVolume = PlayerSettingManager.IsMusicOpen() ? 1 : 0;
        SoundEffectVolume = PlayerSettingManager.IsSoundEffectOpen() ? 1 : 0;
    }

    /// <summary>
    /// Plays music from a Resources path (or the given clip). The same music already playing is
    /// kept running, only its volume and loop change.
    /// </summary>
    public void BGMPlay(string path, float volume = 1, bool loop = true, AudioClip clip = null)
    {
        StopFade();
        bgmVolume = volume;
        bgmSource.loop = loop;
        bgmSource.volume = bgmVolume * playerBGMVolume;
        if (clip == null && path == bgmPath && bgmSource.isPlaying)
        {
            return;
        }
        bgmPath = path;
        bgmSource.clip = clip != null ? clip : Resources.Load<AudioClip>(path);
        bgmPaused = false;
        bgmSource.Play();
    }

    /// <summary>
    /// Fades the music out and stops it.
    /// </summary>
    public void BGMFade()
    {
        StopFade();
        if (bgmSource.isPlaying)
        {
            fadeCoroutine = StartCoroutine(FadeOut());
        }
    }

    public void BGMPause()
    {
        if (bgmSource.isPlaying)
        {
            bgmSource.Pause();
            bgmPaused = true;
        }
    }

    public void BGMReplay()
    {
        if (bgmPaused)
        {
            bgmPaused = false;
            bgmSource.UnPause();
        }
    }

    public void SoundPlay(string path, float volume = 1)
    {
        if (soundEffectVolume <= 0 || string.IsNullOrEmpty(path))
        {
            return;
        }
        soundSource.PlayOneShot(Resources.Load<AudioClip>(path), volume);
    }

    private IEnumerator FadeOut()
    {
        float start = bgmSource.volume;
        float t = 0;
        while (t < fadeTime)
        {
            t += Time.unscaledDeltaTime;
            bgmSource.volume = Mathf.Lerp(start, 0, t / fadeTime);
            yield return null;
        }
        bgmSource.Stop();
        bgmPath = null;
        bgmSource.volume = bgmVolume * playerBGMVolume;
        fadeCoroutine = null;
    }

    private void StopFade()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
    }
}
