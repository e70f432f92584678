using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a wrong answer or a time-out: retry the same quiz or leave the quiz screen.
/// </summary>
public class RetryPopup : PopupBase
{
    [SerializeField]
    private Text retryText;
    [SerializeField]
    private Text exitText;

    public override void PreInit()
    {
        base.PreInit();
        CountryManager.SetTextValue("retry", retryText);
        CountryManager.SetTextValue("exit", exitText);
    }

    public void OnPressedRetryButton()
    {
        Singleton<PopupManager>.Instance.PopHidePopup();
        Singleton<InGameManager>.Instance.RetryGame(Singleton<PlayerPrefsManager>.Instance.GetStar());
    }

    public void OnPressedExitButton()
    {
        Singleton<PopupManager>.Instance.PopHidePopup();
        Singleton<GameSceneManager>.Instance.PopScene();
    }
}
