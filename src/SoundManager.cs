using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music and the effect sounds, muted by the saved sound and music settings.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    [SerializeField]
    private AudioSource bgmSource;
    [SerializeField]
    private AudioSource effectSource;
    [SerializeField]
    private AudioSource repeatSource;

    [SerializeField]
    private AudioClip bgmClip;
    [SerializeField]
    private AudioClip[] effectClips;      // one per EffectSound, in its order

    public void InitSoundManager(bool playBGM)
    {
        ApplySettings();

        bgmSource.clip = bgmClip;
        bgmSource.loop = true;

        if (playBGM)
        {
            bgmSource.Play();
        }
    }

    public void ApplySettings()
    {
        bool soundOn = Singleton<PlayerPrefsManager>.Instance.GetSoundSetting();

        effectSource.mute = !soundOn;
        repeatSource.mute = !soundOn;
        bgmSource.mute = !Singleton<PlayerPrefsManager>.Instance.GetBGMSetting();
    }

    public void PlayEffect(EffectSound sound, float delay = 0f)
    {
        if (!Singleton<PlayerPrefsManager>.Instance.GetSoundSetting())
        {
            return;
        }

        StartCoroutine(PlayEffectRoutine(effectClips[(int)sound], delay));
    }

    IEnumerator PlayEffectRoutine(AudioClip clip, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        effectSource.PlayOneShot(clip);
    }

    public void PlayEffectRepeat(EffectSound sound)
    {
        repeatSource.clip = effectClips[(int)sound];
        repeatSource.loop = true;
        repeatSource.Play();
    }

    public void StopEffectRepeat()
    {
        repeatSource.Stop();
    }

    public void PauseBGM()
    {
        bgmSource.Pause();
    }

    public void ResumeBGM()
    {
        bgmSource.UnPause();
    }
}
