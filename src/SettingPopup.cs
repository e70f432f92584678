using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound effect and music switches; each change is saved and applied at once.
/// </summary>
public class SettingPopup : PopupBase
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text soundText;
    [SerializeField]
    private Text bgmText;
    [SerializeField]
    private Toggle soundToggle;
    [SerializeField]
    private Toggle bgmToggle;

    public SettingPopup()
    {
        BackKeyState = true;
    }

    public override void PreInit()
    {
        base.PreInit();
        CountryManager.SetTextValue("settingTitle", titleText);
        CountryManager.SetTextValue("soundEffect", soundText);
        CountryManager.SetTextValue("music", bgmText);
    }

    public override IEnumerator ShowPopup(float animationTime)
    {
        soundToggle.isOn = Singleton<PlayerPrefsManager>.Instance.GetSoundSetting();
        bgmToggle.isOn = Singleton<PlayerPrefsManager>.Instance.GetBGMSetting();
        return base.ShowPopup(animationTime);
    }

    public void OnPressedSoundToggle(bool isOn)
    {
        Singleton<PlayerPrefsManager>.Instance.SetSoundSetting(isOn);
        Singleton<SoundManager>.Instance.ApplySettings();
    }

    public void OnPressedBGMToggle(bool isOn)
    {
        Singleton<PlayerPrefsManager>.Instance.SetBGMSetting(isOn);
        Singleton<SoundManager>.Instance.ApplySettings();
    }
}
