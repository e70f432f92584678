using GarmeRen;
using NewCrossPromotion;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title screen; the intro animation plays only on the first showing, and later showings skip
/// straight to the button and scenery.
/// </summary>
public class TitleScene : SceneBase
{
    [SerializeField]
    private PlayButton playButton;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Animator titleAni;

    [SerializeField]
    private EnvironmentAnimation enviAni;

    private bool isFirst;               //타이틀이 처음에 켜졌는지 확인하는 변수

    private bool isInited;

    public override void PreInit()
    {
        base.PreInit();

        bg.color = GlobalValue.constData.gameColor.mainColor1;
        titleText.color = GlobalValue.constData.gameColor.titleTextColor;

        playButton.PreInit();

        isFirst = true;
        isInited = false;
    }

    public override void ShowWill()
    {
        base.ShowWill();

        AdManager.Instance.HideBanner();

        if (isFirst)
        {
            playButton.gameObject.SetActive(false);
            titleAni.enabled = true;
            titleAni.Play("Intro", 0, 0f);
        }
        else
        {
            // Calls the two animation event handlers directly, since the intro does not play
            // again.
            OnShowPlayButton();       //cover scene을 사용하여, show done이 부를수 있게 해준다.
            OnShowAnimationEnd();          //bird walking만을 위한 메소드
        }
    }

    public override void DimissWill()
    {
        base.DimissWill();

        //타이틀이 전으로 가기 버튼 // 처음 상태로 가기 버튼
        if(isFirst)        
        {
            // Leaving in mid-intro jumps the animation to its last frame, applied at once before
            // the Animator is disabled, so a return shows the finished pose.
            titleAni.Play("Intro", 0, 1.0f);
            titleAni.Update(0f);
            titleAni.enabled = false;           //애니메이션 도중에 꺼준다.
            isFirst = false;
        }
    }

    public override void DismissDone()
    {
        base.DismissDone();
        playButton.ReleasePlayButton();

        // Scenery tweens exist only after OnShowAnimationEnd, so release is skipped before then.
        if(isInited)
        {
            enviAni.ReleaseEnviromentAni();
        }
    }

    //애니메이션의 shadow가 켜질 때 호출
    public void OnShowPlayButton()         
    {
        playButton.InitPlayButton();

        if(isFirst)
        {
            // The cross-promotion video is offered only during the first intro.
            StartCoroutine(Singleton<NewCrossPromotionManager>.Instance.ShowVideo(8f));
        }
    }

    //새가 모두 걸어들어감
    public void OnShowAnimationEnd()       
    {
        if(isFirst)
        {
            titleAni.enabled = false;
            isFirst = false;
        }
        
        enviAni.InitEnviromentAni();
        isInited = true;
    }

    //버튼에 연결
    public void OnPressedPlayButton()
    {
        if(Singleton<GameSceneManager>.Instance.isTransition)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.InSelectStage);
        GameSceneManager.Instance.PushScene(SceneType.StageSelectScene);
    }

    //책갈피 버튼에 연결
    public void OnPressedBookmarkButton()
    {
        Singleton<GameSceneManager>.Instance.PushScene(SceneType.BookMarkScene);
    }

    //설정 버튼에 연결
    public void OnPressedSettingButton()
    {
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.SettingPopup);
    }
}
