/*
 * Handlers for ad lifecycle callbacks. Starting an ad pauses background music and hides the
 * banner. Ending one resumes the music and shows the banner again unless the scene type is None. A
 * reward grants stars and animates them from this object's position.
 */
using UnityEngine;

public class AdReciever : MonoBehaviour {

    public void OnStartAd()
    {
        Singleton<SoundManager>.Instance.PauseBGM();
        GarmeRen.Singleton<GarmeRen.AdManager>.Instance.HideBanner();
    }

    public void OnEndAd()
    {
        Singleton<SoundManager>.Instance.ResumeBGM();
        if(Singleton<GameSceneManager>.Instance.GetCurrSceneType() != SceneType.None)
        {
            GarmeRen.Singleton<GarmeRen.AdManager>.Instance.ShowBanner();
        }
    }

    public void OnRewardedVideo(IronSourcePlacement pl)
    {
        Singleton<PlayerPrefsManager>.Instance.AddStar(GlobalValue.constData.showAdStarCost);
        Singleton<GameSceneManager>.Instance.GetCurrSceneStarArea().ChangeStarWithShootAnimation(Singleton<PlayerPrefsManager>.Instance.GetStar(), transform.localPosition);
    }
}
