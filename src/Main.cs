using UnityEngine;
using GarmeRen;
using SmartLocalization;

public class Main : MonoBehaviour
{
    DisableSystemUI systemUI;

    private void Awake()
    {
        Debug.unityLogger.logEnabled = false;

        StartCoroutine(NewCrossPromotion.NewCrossPromotionManager.Instance.InitNewCrossPromotionManager(true, false, false));
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
        DG.Tweening.DOTween.Init();

        systemUI = new DisableSystemUI();
        systemUI.DisableNavUI();

        Singleton<GlobalValue>.Instance.InitGlobalValues();
        Singleton<CountryManager>.Instance.InitCountryManager();
        Singleton<PlayerPrefsManager>.Instance.InitPlayerPrefs();
        Singleton<QuizDataManager>.Instance.InitQuizData();

        InAppPurchaser.Instance.InitInAppPurchaser();
        AdManager.Instance.InitAdManager(Singleton<PlayerPrefsManager>.Instance.GetAdVideoInfo());
        MPNotificationManager.InitNotification("YOUR_NOTIFICATION_APP_ID", "한국사 - 퀴즈플래닛", new Color(100f / 255f, 206f / 255f, 202f / 255f), GlobalValue.constData.localPushIntervalDay);
        Singleton<SoundManager>.Instance.InitSoundManager(true);

        Singleton<GameSceneManager>.Instance.InitSceneManager();
        Singleton<PopupManager>.Instance.InitPopupManager();
        Singleton<TutorialManager>.Instance.InitTutorialManager();

        AdManager.Instance.UpdateAdCoolTimeButtons();
        Debug.Log("TEST: " + Singleton<PlayerPrefsManager>.Instance.GetLastViewStageLevel() + ", TEST2: " + Singleton<PlayerPrefsManager>.Instance.GetSamiljeolIdx());
    }

    public void OnPressedSamilJeolCloseButton()
    {
    }

    public void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus == false)
        {
            MPNotificationManager.StartNotification(
                LanguageManager.Instance.GetTextValue("localPush1"),
                LanguageManager.Instance.GetTextValue("localPush2"));
        }
        else
        {
            MPNotificationManager.CancelAll();

#if UNITY_ANDROID
            systemUI.DisableNavUI();
            systemUI.Run();
#endif
        }
    }
    
    private void OnApplicationQuit()
    {
        MPNotificationManager.StartNotification(
            LanguageManager.Instance.GetTextValue("localPush1"),
            LanguageManager.Instance.GetTextValue("localPush2"));
    }
}
