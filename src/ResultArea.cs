/*
 * Runs the result screen shown after a quiz. In normal play, InitResultArea converts collected
 * stars into reward stars and saves progress; in bookmark mode, it sets up the bookmark toggle.
 * PlayResultAreaAnimation then reveals the gauge or buttons in order, starts the banner video and
 * may prompt a native review. OnPressedNextButton waits until that animation sets isShowDone and
 * checks the star requirement. It then runs SetNextLevel, which may show an interstitial before it
 * advances GlobalValue.currStageLevel and starts the next quiz or pops the scene. Throughout, a
 * stageIdx of -1 selects the Samiljeol track.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ResultArea : MonoBehaviour
{
    [SerializeField] RewardGaugeBar rewardGaugeBar = default;
    [SerializeField] NewCrossPromotion.BannerVideo bannerVideo = default;
    [SerializeField] TextCommonButton nextButton = default;
    [SerializeField] BookmarkBigToggle bookmarkBigToggle = default;
    [SerializeField] Text bookmarkText = default;
    [SerializeField] TextCommonButton retryButton = default;
    [SerializeField] BackButton backButton = default;

    ClearState clearState;
    /// <summary>
    /// currStarCnt and endStarCnt are the gauge values before and after this quiz and are handed to
    /// the reward gauge. rewardStar is the total granted on this result.
    /// </summary>
    int currStarCnt, endStarCnt, rewardStar;
    /// <summary>
    /// Set when this result opened the bookmark tutorial, so that leaving the screen releases it.
    /// </summary>
    bool isTutorial = false;
    bool isShowDone = false;
    Coroutine nextRoutine = null;
    int curQuizNum = 0;
    /// <summary>
    /// Decided in OnPressedNextButton and read by SetNextLevel to allow an interstitial ad.
    /// </summary>
    bool canShowInter = false;
    /// <summary>
    /// Gauge capacity chosen in InitResultArea and reused by the gauge animation.
    /// </summary>
    int _maxGauge;
    Coroutine _videoRoutine = null;
    
    public void PreInit()
    {
        this.nextButton.PreInitButton(GlobalValue.constData.gameColor.buttonColor1, Color.white);
        this.retryButton.PreInitButton(GlobalValue.constData.gameColor.buttonColor1, Color.black);
        this.rewardGaugeBar.PreInitRewardGaugeBar();
        this.bookmarkBigToggle.PreInitBookmarkBigIcon();
        CountryManager.SetTextValue("bookmarkButton",bookmarkText);
        // PreInit leaves the area hidden; PlayResultAreaAnimation activates it.
        this.gameObject.SetActive(false);
    }

    public void InitResultArea(int currStarCnt, int endStarCnt, int quizNum) 
    {
        switch(GlobalValue.inGameType)
        {
            case InGameType.InGame:
                bool isSamiljeol = GlobalValue.currStageLevel.stageIdx == -1;
                // Samiljeol levels use a fixed gauge of 30 stars; other levels use the configured
                // maximum.
                int maxGauge = isSamiljeol ? 30 :  GlobalValue.constData.maxGaugeStarCnt;

                this.bannerVideo.transform.localPosition = new Vector3(bannerVideo.transform.localPosition.x, 0);
                
                this.currStarCnt = currStarCnt;
                this.endStarCnt = endStarCnt;
                this.rewardStar = 0;
                this.isTutorial = false;
                _maxGauge = maxGauge;
                
                // Each full gauge is removed and exchanged for one reward, so leftover stars carry
                // into the next gauge. Example: with maxGauge 30, if IsRewardFull holds for 65 and
                // 35 but not for 5, two rewards are added and the local endStarCnt ends at 5. Only
                // the parameter is reduced; the field keeps the unreduced value that the gauge
                // animation receives.
                while (GameUtil.IsRewardFull(endStarCnt, maxGauge))
                {
                    endStarCnt -= maxGauge;
                    rewardStar += isSamiljeol ? GlobalValue.constData.rewardSamilJeolStar : GlobalValue.constData.rewardStar;
                }

                Singleton<PlayerPrefsManager>.Instance.AddStar(rewardStar);

                if(isSamiljeol)
                {
                    Singleton<PlayerPrefsManager>.Instance.SetCurrRewardSamiljeolStarCnt(endStarCnt);
                    
                    // The saved Samiljeol index only moves forward, so replaying an earlier level
                    // does not lower it.
                    if(GlobalValue.currStageLevel.levelIdx >= Singleton<PlayerPrefsManager>.Instance.GetSamiljeolIdx())
                    {
                        Singleton<PlayerPrefsManager>.Instance.SetSamiljeolIdx(GlobalValue.currStageLevel.levelIdx + 1);
                        Debug.Log("SAVE!!: " + Singleton<PlayerPrefsManager>.Instance.GetSamiljeolIdx());
                    }
                }
                else
                {
                    // On the regular track, the leftover gauge and the advanced last stage are
                    // saved only when currStageLevel.IsLast() is true.
                    if(GlobalValue.currStageLevel.IsLast())
                    {
                        Singleton<PlayerPrefsManager>.Instance.SetCurrRewardStarCnt(endStarCnt);
                        SetLastStage();
                    }
                }
                
                nextButton.SetButtonText("next");
                break;

            case InGameType.Bookmark:
                this.bannerVideo.transform.localPosition = new Vector3(bannerVideo.transform.localPosition.x, -60f);
                // Bookmark mode moves the banner down by 60 and shows the big toggle with the
                // quiz's saved bookmark state.
                bookmarkBigToggle.InitBookMarkBigButton(GlobalValue.bookmarkQuizNum, GlobalValue.bookmarkIsSamiljeol, GameUtil.IsBookmarkedNum(GlobalValue.bookmarkQuizNum, GlobalValue.bookmarkIsSamiljeol));
                nextButton.SetButtonText("close");
                break;
        }

        this.isShowDone = false;
        curQuizNum = quizNum;

        rewardGaugeBar.InitRewardGaugeBar();
        this.retryButton.InitTextCommonButton();
        // The toggle, its label and the next button start hidden, and the animation reveals them.
        this.bookmarkBigToggle.gameObject.SetActive(false);
        this.bookmarkText.gameObject.SetActive(false);
        this.nextButton.gameObject.SetActive(false);
    }

    void SetLastStage()
    {
        // Advances the stored last stage one step from its saved value, not from the level just
        // played.
        var lastStage = GameUtil.GetNextStageLevel(Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel());
        Singleton<PlayerPrefsManager>.Instance.SetLastStageLevel(lastStage);
    }

    public void ReleaseResultArea()
    {
        // Stops the video coroutine and pauses the banner before the area is hidden.
        if(_videoRoutine != null) StopCoroutine(_videoRoutine);
        bannerVideo.HideAndPauseVideo();

        this.gameObject.SetActive(false);

        if(isTutorial)
        {
            Singleton<TutorialManager>.Instance.ReleaseTutorial(TutorialStep.BookmarkTutorial);
        }
    }

    public IEnumerator PlayResultAreaAnimation()
    {
        this.gameObject.SetActive(true);

        switch(GlobalValue.inGameType)
        {
            case InGameType.InGame:
                // The gauge animates from the old star count to the new one, and the coroutine
                // continues only after it completes.
                yield return rewardGaugeBar.ShowAndFillRewardGaugeBar(currStarCnt, endStarCnt, Singleton<PlayerPrefsManager>.Instance.GetStar(), _maxGauge);
                break;

            case InGameType.Bookmark:
                yield return retryButton.ShowButtonFade(0, 0);
                this.bookmarkBigToggle.gameObject.SetActive(true);
                this.bookmarkText.gameObject.SetActive(true);
                break;
        }

        // The bookmark tutorial appears only on the configured stage and only while no tutorial
        // step is saved. Advancing the saved step afterwards stops it from showing again.
        if(GlobalValue.constData.bookmarkTutoSL == GlobalValue.currStageLevel)
        {
            var lev = Singleton<PlayerPrefsManager>.Instance.GetTutorialStep();
                if(lev == TutorialStep.None)
                {
                    Singleton<TutorialManager>.Instance.ShowTutorial(TutorialStep.BookmarkTutorial);
                    Singleton<PlayerPrefsManager>.Instance.SetTutorialStep( ++lev );
                    isTutorial = true;
                }
        }

        yield return this.nextButton.ShowButtonFade(0.1f, 0.1f);
        
        // Any earlier video coroutine is stopped, so only one drives the banner.
        if(_videoRoutine != null) StopCoroutine(_videoRoutine);
        _videoRoutine = null;
        _videoRoutine = StartCoroutine(bannerVideo.PlayVideo(true));
        
        yield return backButton.ShowButton(0.2f);

        // From this point the next button responds.
        this.isShowDone = true;

        // The shown count is raised before the prompt, which moves IsShowReview on to the next
        // entry in showReviewLevel.
        if(IsShowReview())
        {
            Singleton<PlayerPrefsManager>.Instance.SetAddShowReviewCnt(1);
            GarmeRen.NativeReviewManager.Instance.ShowNativeReview(
                LanguageManager.Instance.GetTextValue("reviewTitle"),
                LanguageManager.Instance.GetTextValue("reviewDesc"),
                LanguageManager.Instance.GetTextValue("reviewFeedback"),
                LanguageManager.Instance.GetTextValue("reviewRate"),
                LanguageManager.Instance.GetTextValue("reviewClose"));
        }
    }

    public void OnPressedNextButton()
    {
        // Presses are ignored while an interstitial is showing or before the result animation has
        // finished.
        if(GarmeRen.AdManager.Instance.isInterOn) return;
        if(!isShowDone) return;

        canShowInter = false;
        
        switch(GlobalValue.inGameType)
        {
            case InGameType.InGame:
                
                if(isTutorial)
                {
                    Singleton<TutorialManager>.Instance.ReleaseTutorial(TutorialStep.BookmarkTutorial);
                }

                bool isSamiljeol = GlobalValue.currStageLevel.stageIdx == -1;
                StageLevel nextSL =  GameUtil.GetNextStageLevel(GlobalValue.currStageLevel);

                if(isSamiljeol)
                {
                    // On the Samiljeol track, an ad is allowed only while the saved index is still
                    // below the number of Samiljeol quizzes.
                    canShowInter = Singleton<PlayerPrefsManager>.Instance.GetSamiljeolIdx() < Singleton<QuizDataManager>.Instance.samilJeolQuizData.Count;
                }
                
                else if(nextSL.IsLast()) //need starCnt 
                {
                    // Moving to a level whose IsLast is true requires gameNeedStar stars. With
                    // fewer stars, a popup is shown and the press ends here without advancing.
                    bool isGameNeedStar = Singleton<PlayerPrefsManager>.Instance.GetStar() < GlobalValue.constData.gameNeedStar;
                    
                    if(isGameNeedStar)
                    {
                        Singleton<PopupManager>.Instance.ShowPopup(PopupType.StarLackPopup);
                        return;
                    }
                    canShowInter = true;
                }
            
                // A running advance coroutine is stopped, so repeated presses leave only one
                // running.
                if(nextRoutine != null)
                {
                    StopCoroutine(nextRoutine);
                }
                nextRoutine = StartCoroutine(SetNextLevel());

                break;
                
            case InGameType.Bookmark:
                Singleton<GameSceneManager>.Instance.PopScene();
                break;
        }
    }

    public void OnPressedRetryButton()
    {
        Singleton<InGameManager>.Instance.RetryGame(Singleton<PlayerPrefsManager>.Instance.GetStar());
    }

    IEnumerator SetNextLevel() 
    {
        // The interstitial appears only when allowed and when the quiz number is a multiple of the
        // interval; with an interval of 5, that means quizzes 5, 10 and 15. Otherwise one frame
        // passes before advancing.
        if (canShowInter && curQuizNum % GlobalValue.constData.intersitialInterval == 0)
        {
            Debug.Log("[DEV] SHOW INTER START!");

            yield return GarmeRen.AdManager.Instance.ShowIntersitial_Co();


            Debug.Log("[DEV] SHOW INTER END!");
        }
        else
        {
            yield return null;
        }

        if(GlobalValue.currStageLevel.stageIdx == -1)
        {
            int stageIdx = GlobalValue.currStageLevel.stageIdx;
            var newStageLevel = new StageLevel(stageIdx, ++GlobalValue.currStageLevel.levelIdx);
            // Past the last Samiljeol quiz, play falls back to the saved regular last stage.
            if(newStageLevel.levelIdx >= Singleton<QuizDataManager>.Instance.samilJeolQuizData.Count) newStageLevel = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel();
            GlobalValue.currStageLevel = newStageLevel;
            Singleton<InGameManager>.Instance.NextQuiz();
        }
        
        else
        {
            StageLevel nextStageLevel =  GameUtil.GetNextStageLevel(GlobalValue.currStageLevel);

            // If the next level counts as the last level, the scene is popped instead of starting
            // another quiz.
            if(GameUtil.IsLastLevel(nextStageLevel))
            {
                Singleton<GameSceneManager>.Instance.PopScene();
            }
            else
            {
                GlobalValue.currStageLevel = nextStageLevel;
                Singleton<InGameManager>.Instance.NextQuiz();      
            }
        }
    }

    /// <summary>
    /// Returns true only for a regular-track quiz whose number appears in showReviewLevel at the
    /// position equal to the number of prompts already shown. Example: with showReviewLevel {5, 20}
    /// and one prompt shown, only quiz 20 qualifies.
    /// </summary>
    bool IsShowReview()
    {
        if(GlobalValue.currStageLevel.stageIdx == -1) {return false;}

        bool isShow = false;

        int curShowCnt = Singleton<PlayerPrefsManager>.Instance.GetShowReviewCnt();
        Debug.Log("curShowCnt: " + curShowCnt);

        int[] showLevel = GlobalValue.constData.showReviewLevel;
        for(int i =0 ; i < showLevel.Length; i++)
        {
            if(showLevel[i] == curQuizNum)
            {
              if(i == curShowCnt)   isShow = true;
                
            }
        }

        if(!isShow) return false;

        if(curShowCnt >= showLevel.Length) return false;

        return true;
    }
}
