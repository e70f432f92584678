/*
 * Plays the game end to end through the Game host. Each test starts a scene, taps buttons by name,
 * and moves simulated time forward with waits. It then checks the text dump that Screen() returns
 * and the values saved through Prefs. The helpers pair every action with a wait, so animations and
 * scene loads finish before the next read. Prefs set after Start still take effect, because the
 * screens that read them open later. Reading the screen also drains the logged "*" events, so each
 * check sees only what happened since the previous read.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeRen;
using UnityEngine;
using Xunit;

// One test per job of JOBS.md, played through the host's scene as a finger would.
public class JobTests : GameTest
{
    /// <summary>
    /// Waits one second by default so the next Screen() shows where the tap led; callers pass
    /// longer waits for stage intros and result animations.
    /// </summary>
    static void Tap(string name, float wait = 1f) { Game.Tap(name); Game.Wait(wait); }

    /// <summary>
    /// Presses the device back key, then waits one second.
    /// </summary>
    static void Back() { Game.Back(); Game.Wait(1f); }

    // From the title: the stage's card, then through the intro until the answers show.
    static void EnterStage(int stage, float wait = 4.5f) { Tap("PlayButton"); Tap(stage.ToString(), wait); }

    // The seconds the quiz timer shows.
    int Timer() { return int.Parse(Regex.Match(Screen(), @"\n(\d+)\n\[AnswerButton\]").Groups[1].Value); }

    /// <summary>
    /// Stage and level are zero-based indices: SL(0, 2) is shown as "스테이지 1-3" in Job03.
    /// </summary>
    static StageLevel SL(int stage, int level) { return new StageLevel(stage, level); }

    [Fact]
    public void Job01_Start_TitleShowsPlayButtonAfterIntroWithBannerHidden()
    {
        // Passes the language and data directory explicitly; the other tests use Start() instead.
        Game.Start("ko", dataDir);
        // At one second the intro text is up, but the play button has not appeared yet and the
        // banner is hidden.
        Game.Wait(1f);
        string intro = Screen();
        Assert.Contains("한국사 퀴즈", intro);
        Assert.DoesNotContain("[PlayButton]", intro);
        Assert.Contains("banner hidden", intro);
        // Another half second completes the intro, and the title buttons appear.
        Game.Wait(0.5f);
        string title = Screen();
        Assert.Contains("[PlayButton] 시작", title);
        Assert.Contains("[BookmarkButton] 북마크", title);
        Assert.Contains("[SettingButton] 설정", title);
        Tap("PlayButton");
        Back();
        // Play followed by back returns to the title scene, not to the intro.
        Assert.Contains("== TitleScene ==\n한국사 퀴즈\n[PlayButton] 시작", Screen());
        // The banner stays hidden on the title even after visiting the stage grid, which shows
        // one.
        Assert.False(GoogleMobileAds.Api.BannerView.IsShown);
    }

    [Fact]
    public void Job02_StageSelect_GridShowsCardStatesAndScrollsToLastViewed()
    {
        Start();
        // Progress sits at stage index 1, while the grid is asked to scroll to stage index 2.
        Prefs.SetLastStageLevel(SL(1, 0));
        Prefs.SetLastViewStageLevel(SL(2, 0));
        Tap("PlayButton");
        string grid = Screen();
        // Stage 1, behind the saved progress, carries the smile mark. Stage 2, the saved one, is
        // plain, and stage 3 is disabled and locked. The coming-soon card closes the grid.
        Assert.Contains("[StageCard] 삼일절\n[StageCard] 1 (smile)\n[StageCard] 2\n[StageCard: disabled] 3 (lock)\n[StageCard] 준비 중 (lock)", grid);
        Assert.Contains("* banner shown", grid);
        // The scroll position the grid restores for the last viewed stage, read straight off the
        // content rect.
        Assert.Equal(240f, SceneUtil.Get<StageScrollView2>(Game.Scene.StageSelectScene, "stageScrollView").gridParams.content.anchoredPosition.y);
    }

    [Fact]
    public void Job03_PlayALevel_RightAnswerPaysTheGaugeAndMovesOn()
    {
        Start();
        // Progress at stage 0 level 2 makes card "1" open the third quiz, Q3.
        Prefs.SetLastStageLevel(SL(0, 2));
        // The saved gauge is 4, so one correct new answer fills it; per the numbers below, such an
        // answer adds 2.
        Prefs.SetCurrRewardStarCnt(4);
        EnterStage(1, 2.5f);
        string quiz = Screen();
        // The timer reads 20 or 19, depending on where the intro wait ended.
        Assert.Matches(@"스테이지 1-3\nQ3\n고려를 세운 왕은 누구일까요\?\n(20|19)\n", quiz);
        // A short wait so the answer's mark is read before the result screen replaces it.
        Tap(Answer(3), 0.3f);
        Assert.Contains("[AnswerButton] " + Answer(3) + " (correct)", Screen());
        Game.Wait(7f);
        string result = Screen();
        // Gauge 4 + 2 = 6 pays one full gauge of 5 stars (10 → 15) and keeps the remainder of 1.
        Assert.Contains("보상\n1 /5\n[NextButton] 다음", result);
        Assert.Equal(15, Prefs.GetStar());
        Assert.Equal(1, Prefs.GetCurrRewardStarCnt());
        // Level 2 was the last of stage 0, so progress crosses to stage 1 level 0.
        Assert.Equal(SL(1, 0), Prefs.GetLastStageLevel());
        // Quiz 3 raises the review prompt, which has to be answered (here with its third button)
        // before Next can be tapped.
        Game.Alert(3);
        Tap("NextButton", 4.5f);
        Assert.Contains("스테이지 2-1\nQ4", Screen());
    }

    [Fact]
    public void Job04_WrongAnswerOrTimeOut_FrontierCostsStarsAndOffersRetry()
    {
        Start();
        EnterStage(1);
        // A wrong answer on the first quiz, which is the frontier in a fresh game.
        Tap(WrongAnswer(Singleton<QuizDataManager>.Instance.quizData[0]));
        string wrong = Screen();
        Assert.Contains("(wrong)", wrong);
        Assert.Contains("== RetryPopup ==\n[RetryButton] 다시 풀기\n[ExitButton] 나가기", wrong);
        // The frontier loss is 3 stars: 10 → 7.
        Assert.Equal(7, Prefs.GetStar());
        Tap("RetryButton", 2f);
        // Retry reloads the same quiz with a full 20-second timer.
        Assert.Contains("Q1\n조선을 건국한 인물은 누구일까요?\n20", Screen());
        // After 15.5 seconds the low-time effects (red flash and the repeating warning sound) are
        // on.
        Game.Wait(15.5f);
        string hurry = Screen();
        Assert.Contains("(red flash)", hurry);
        Assert.Contains("repeating TimeWarning", hurry);
        // At about 20.5 seconds the time runs out, which counts as wrong: another 3 stars (7 → 4)
        // and the retry popup.
        Game.Wait(5f);
        Assert.Contains("== RetryPopup ==", Screen());
        Assert.Equal(4, Prefs.GetStar());
        Tap("ExitButton");
        Assert.Contains("== StageSelectScene ==", Screen());
    }

    [Fact]
    public void Job05_StarCheck_TooFewStarsShowsStarLackAndDoesNotPlay()
    {
        Start();
        // Two stars is too few to enter, so the popup shows instead of the quiz.
        Prefs.SetStar(2);
        EnterStage(1, 1f);
        string screen = Screen();
        Assert.Contains("== StarLackPopup ==\n별이 부족해요. 상점에서 별을 모아 보세요.", screen);
        Assert.DoesNotContain("== InGameScene ==", screen);
    }

    [Fact]
    public void Job06_BookmarkWhilePlaying_ToggleSavesAndReleasesTutorial()
    {
        Start();
        // Resets the tutorial so the bookmark pointer appears on the result.
        Prefs.SetTutorialStep(TutorialStep.None);
        Prefs.SetLastStageLevel(SL(0, 1));
        EnterStage(1, 2.5f);
        Tap(Answer(2), 4f);
        string result = Screen();
        Assert.Contains("[BookmarkToggle: off]", result);
        Assert.Contains("(tutorial pointer)", result);
        Tap("BookmarkToggle");
        string marked = Screen();
        Assert.Contains("[BookmarkToggle: on]", marked);
        Assert.DoesNotContain("(tutorial pointer)", marked);
        // Bookmarks are two parallel lists: quiz numbers, and whether each number belongs to the
        // holiday set.
        Assert.Equal(new[] { 2 }, Prefs.GetBookmarkNumList());
        Assert.Equal(new[] { false }, Prefs.GetBookmarkSamiljeolList());
        // Bookmarks are also written to a file in the data directory.
        Assert.True(File.Exists(Path.Combine(dataDir, "bookmark.txt")));
        Tap("BookmarkToggle");
        // A second toggle removes the entry again.
        Assert.Empty(Prefs.GetBookmarkNumList());
    }

    [Fact]
    public void Job07_BookmarkScreen_ListReplaysWithoutTimerAndBigToggleRemoves()
    {
        Start();
        // Seeds regular quiz 4 as a bookmark without playing it.
        Prefs.AddBookmarkNumList(4, false);
        Tap("BookmarkButton");
        // The list item shows the quiz number and the question cut off with "...".
        Assert.Contains("[BookmarkListItem] 4 | 임진왜란 때 한산도 대첩을 승리로 이...", Screen());
        Tap("BookmarkListItem", 2f);
        string replay = Screen();
        Assert.Contains("Q4", replay);
        Assert.Contains("[BackButton]", replay);
        // A bookmark replay has no timer line above the answers.
        Assert.DoesNotMatch(@"\n\d+\n\[AnswerButton\]", replay);
        Tap(Answer(4), 4f);
        // On the replay result, the big toggle starts on because the quiz is bookmarked, and
        // tapping it unbookmarks.
        Assert.Contains("[BookmarkBigToggle: on]", Screen());
        Assert.Contains("[RetryButton]", Screen());
        Tap("BookmarkBigToggle");
        Assert.Empty(Prefs.GetBookmarkNumList());
        // Back leads to the bookmark list, which is now empty.
        Tap("BackButton");
        string list = Screen();
        Assert.Contains("== BookMarkScene ==", list);
        Assert.DoesNotContain("[BookmarkListItem]", list);
    }

    [Fact]
    public void Job08_HolidayQuizzes_IntroGaugeOf30SavedIndexThenFrontier()
    {
        Start();
        Tap("PlayButton");
        Tap("삼일절", 1.5f);
        // The holiday card goes through an intro that shows the star count and the holiday title.
        Assert.Contains("[StarArea] 10\n삼일절 문제", Screen());
        Game.Wait(3f);
        var quizzes = Singleton<QuizDataManager>.Instance.samilJeolQuizData;
        // Plays every holiday quiz in order. After quiz i, the special gauge reads i out of 30 and
        // the saved holiday index is i.
        for (int i = 1; i <= quizzes.Count; i++)
        {
            Assert.Contains("삼일절 " + i + "\nQ" + i + "\n" + quizzes[i - 1].desc, Screen());
            Tap(quizzes[i - 1].answer, 4f);
            Assert.Contains("특별 보상\n" + i + " /30", Screen());
            Assert.Equal(i, Prefs.GetSamiljeolIdx());
            Tap("NextButton", 4.5f);
        }
        // After the last holiday quiz, Next goes on to the regular frontier, stage 1-1.
        Assert.Contains("스테이지 1-1\nQ1", Screen());
    }

    [Fact]
    public void Job09_Settings_TogglesMuteAndAreSaved()
    {
        Start();
        Tap("SettingButton");
        Assert.Contains("[SoundToggle: on]", Screen());
        Tap("SoundToggle");
        Tap("MusicToggle");
        // Both toggles start on, so one tap each mutes music and sound effects.
        Assert.Contains("music muted, sound effects muted", Screen());
        Assert.False(Prefs.GetSoundSetting());
        Assert.False(Prefs.GetBGMSetting());
        Tap("CloseButton");
        Assert.DoesNotContain("SettingPopup", Screen());
    }

    [Fact]
    public void Job10_ShopAndRewardedAds_BuyAddsStarsAndAdsCoolDown()
    {
        Start();
        Tap("StarArea");
        // Three packs of 30, 100 and 250 stars, with prices shown as unknown, then the rewarded-ad
        // button.
        Assert.Contains("30\n[BuyButton] unknown\n100\n[BuyButton] unknown\n250\n[BuyButton] unknown\n[AdButton] 광고 보고 별 받기", Screen());
        // "#2" picks the second Buy button, the 100-star pack. Unpaid, it leaves the stars at 10.
        Tap("BuyButton#2");
        Assert.Contains("* purchase star_medium: unpaid", Screen());
        Assert.Equal(10, Prefs.GetStar());
        UnityEngine.Purchasing.UnityPurchasing.PayForTest(true);
        Tap("BuyButton#2");
        Assert.Contains("* purchase star_medium: paid", Screen());
        // Once paid, the same tap adds 100: 10 → 110.
        Assert.Equal(110, Prefs.GetStar());
        for (int i = 0; i < 3; i++) Tap("AdButton", 1.5f);
        // Three ads at 3 stars each: 110 → 119. After the third the button is disabled with a
        // countdown.
        Assert.Equal(119, Prefs.GetStar());
        Assert.Contains("[AdButton: disabled] 0:59:5", Screen());
        // Backdating the saved reset time lets the next frame re-enable the button and clear
        // today's count.
        Prefs.GetAdVideoInfo().resetTime = DateTime.Now.AddSeconds(-60.5);
        Game.Wait(0.1f);
        Assert.Contains("[AdButton] 광고 보고 별 받기", Screen());
        Assert.Equal(0, Prefs.GetAdVideoInfo().todayAdCount);
    }

    [Fact]
    public void Job11_Interstitials_EvenNewLevelsShowAdMobThenIronSource()
    {
        Start();
        // Progress at level 1, so quiz 2 is a new level.
        Prefs.SetLastStageLevel(SL(0, 1));
        EnterStage(1, 2.5f);
        Tap(Answer(2), 4f);
        // Drains earlier events so the interstitial check below comes from Next alone.
        Screen();
        Tap("NextButton", 1.5f);
        Assert.Contains("* interstitial shown (AdMob)", Screen());
        // Quiz 3 also raises the review prompt, which Alert(3) answers before Next.
        Tap(Answer(3), 7f);
        Game.Alert(3);
        Tap("NextButton", 4.5f);
        Tap(Answer(4), 7f);
        Screen();
        // Waits only 0.1 seconds, to catch the moment the interstitial is open.
        Game.Tap("NextButton");
        Game.Wait(0.1f);
        string ad = Screen();
        Assert.Contains("* interstitial shown (IronSource)", ad);
        // While the interstitial shows, music is paused and the banner is hidden.
        Assert.Contains("music paused", ad);
        Assert.Contains("banner hidden", ad);
        Game.Wait(0.9f);
        string after = Screen();
        // Closing it brings music and banner back and lands on the next quiz, not on the result.
        Assert.Contains("music playing", after);
        Assert.Contains("banner shown", after);
        Assert.Contains("스테이지 2-2", after);
        Assert.DoesNotContain("[NextButton]", after);
    }

    [Fact]
    public void Job12_BackKey_IgnoredInQuizClosesPopupLeavesScreensQuitsOnTitle()
    {
        Start();
        Tap("SettingButton");
        // Back closes an open popup.
        Back();
        Assert.DoesNotContain("SettingPopup", Screen());
        EnterStage(1);
        // Back does nothing while a quiz is being answered.
        Back();
        Assert.Contains("[AnswerButton]", Screen());
        Tap(WrongAnswer(Singleton<QuizDataManager>.Instance.quizData[0]));
        // Back does nothing on the retry popup either.
        Back();
        Assert.Contains("== RetryPopup ==", Screen());
        Tap("RetryButton", 2f);
        Tap(Answer(1), 4f);
        // From a result, back leaves for the stage grid.
        Back();
        Assert.Contains("== StageSelectScene ==", Screen());
        Back();
        Assert.Contains("== TitleScene ==", Screen());
        Assert.False(Engine.QuitRequested);
        // Back on the title asks the engine to quit. The earlier Back() shows it does not quit on
        // reaching the title.
        Game.Back();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job13_LocalPushes_FocusLossSchedulesThreeFocusBackCancels()
    {
        Start();
        // Drains the log so the focus-loss output stands alone.
        Screen();
        Game.Focus(false);
        string off = Screen();
        // Delays are in milliseconds: 86400000 is one day, 259200000 three days, 604800000 seven
        // days.
        Assert.Matches(@"SetNotification\(1, 86400000, [^,]+, 오늘의 한국사 퀴즈가 기다리고 있어요!", off);
        Assert.Matches(@"SetNotification\(2, 259200000, [^,]+, 별을 모아 다음 스테이지에 도전해 보세요!", off);
        Assert.Matches(@"SetNotification\(3, 604800000, [^,]+, 오늘의 한국사 퀴즈가 기다리고 있어요!", off);
        Game.Focus(true);
        string on = Screen();
        // Regaining focus cancels every pending push, schedules none, and hides the system UI
        // again.
        Assert.Contains("CancelAllNotifications()", on);
        Assert.Contains("DisableSystemUi.hide()", on);
        Assert.DoesNotContain("SetNotification", on);
        Game.Quit();
        // Quitting schedules the same three pushes again.
        Assert.Equal(3, Screen().Split("SetNotification(").Length - 1);
    }

    [Fact]
    public void Job14_ReviewPrompt_ShowsAtAListedQuizAndOpensFeedback()
    {
        Start();
        Prefs.SetLastStageLevel(SL(0, 2));
        EnterStage(1, 2.5f);
        // Quiz 3 is one of the quizzes that raise the review prompt.
        Tap(Answer(3), 4f);
        Assert.Contains("* alert: 즐겁게 풀고 계신가요?", Screen());
        // The first alert button opens a mail link and counts one review prompt shown.
        Game.Alert(1);
        Assert.Contains("* OpenURL mailto:support@example.com?", Screen());
        Assert.Equal(1, Prefs.GetShowReviewCnt());
    }

    [Theory]
    [InlineData("en", "Korean History Quiz", "check")]
    [InlineData("ja", "韓国史クイズ", "O")]
    [InlineData("fr", "Korean History Quiz", "check")]
    public void Job15_Languages_TextsAndOSpriteFollowTheDevice(string lang, string title, string oSprite)
    {
        // French has no texts of its own and shows the English ones; the O answer's sprite label
        // also follows the language.
        Start(lang);
        Assert.Contains(title, Screen());
        Prefs.SetLastStageLevel(SL(0, 1));
        EnterStage(1, 2.5f);
        Assert.Contains("[AnswerButton] " + oSprite + "\n[AnswerButton] X", Screen());
    }

    [Fact]
    public void Job16_SavedData_SurvivesRestartAndGameResetWipesIt()
    {
        Start();
        EnterStage(1);
        // First quiz, new: the gauge goes 0 → 2 with no payout, and progress moves to level 1.
        Tap(Answer(1), 4f);
        Tap("BookmarkToggle");
        Back();
        Back();
        Tap("SettingButton");
        Tap("SoundToggle");
        Tap("CloseButton");
        Tap("StarArea");
        // One rewarded ad adds 3 stars: 10 → 13.
        Tap("AdButton", 1.5f);
        Prefs.SetSamiljeolIdx(2);
        // Restart keeps every value set above: stars, progress, gauge, bookmark, last view, sound,
        // ad count and holiday index.
        Restart();
        Assert.Contains("[StarArea] 13", Screen());
        Assert.Equal(SL(0, 1), Prefs.GetLastStageLevel());
        Assert.Equal(2, Prefs.GetCurrRewardStarCnt());
        Assert.Equal(new[] { 1 }, Prefs.GetBookmarkNumList());
        Assert.Equal(SL(0, 1), Prefs.GetLastViewStageLevel());
        Assert.False(Prefs.GetSoundSetting());
        Assert.Equal(1, Prefs.GetAdVideoInfo().todayAdCount);
        Assert.Equal(2, Prefs.GetSamiljeolIdx());
        // With the reset flag set, InitPlayerPrefs puts every saved value back to its default.
        GlobalValue.constData.gameReset = true;
        Prefs.InitPlayerPrefs();
        Assert.Equal(10, Prefs.GetStar());
        Assert.Equal(SL(0, 0), Prefs.GetLastStageLevel());
        Assert.Empty(Prefs.GetBookmarkNumList());
        Assert.True(Prefs.GetSoundSetting());
        Assert.Equal(0, Prefs.GetSamiljeolIdx());
    }

    [Fact]
    public void Job17_BackgroundTime_PauseComesOffTheTimerButNotForAnInterstitial()
    {
        // Dev mode shows the panel with the interstitial button used below.
        Start(dev: true);
        EnterStage(1);
        int before = Timer();
        Game.Pause(true);
        Game.Wait(2f);
        Game.Pause(false);
        Game.Wait(0.1f);
        // Two seconds in the background come off the quiz timer.
        Assert.True(before - Timer() >= 2);
        // The second tap shows the other network's interstitial.
        Tap("InterButton", 0.1f);
        Tap("InterButton", 0.1f);
        Assert.Contains("* interstitial shown (IronSource)", Screen());
        before = Timer();
        Game.Pause(true);
        Game.Wait(2f);
        Game.Pause(false);
        Game.Wait(0.1f);
        // A pause caused by an interstitial takes at most one second off the timer.
        Assert.InRange(before - Timer(), 0, 1);
    }

    [Fact]
    public void Job18_ComingSoon_LastCardOpensThePopup()
    {
        Start();
        Tap("PlayButton");
        // The coming-soon card is tapped by its label.
        Tap("준비 중");
        Assert.Contains("== ComingSoonPopup ==\n새로운 문제를 준비하고 있어요. 조금만 기다려 주세요!\n[CloseButton] 닫기", Screen());
        Tap("CloseButton");
        Assert.DoesNotContain("ComingSoonPopup", Screen());
    }

    [Fact]
    public void Job19_DevPanel_AdButtonsAndTestPushes()
    {
        // The dev panel adds ad buttons and replaces the push texts.
        Start(dev: true);
        Screen();
        Tap("Banner On");
        Assert.Contains("banner shown", Screen());
        Tap("Banner Off");
        Assert.Contains("banner hidden", Screen());
        Tap("Inter");
        Assert.Contains("* interstitial shown (AdMob)", Screen());
        Tap("Reward", 1.5f);
        Assert.Contains("* rewarded video closed, rewarded", Screen());
        // The rewarded video pays 3 stars: 10 → 13.
        Assert.Equal(13, Prefs.GetStar());
        Game.Focus(false);
        string pushes = Screen();
        // Dev pushes are set at 2592000000 ms (30 days) and 5184000000 ms (60 days).
        Assert.Contains("SetNotification(1, 2592000000, TEEEST, Push11111", pushes);
        Assert.Contains("SetNotification(2, 5184000000, TEEEST, Push2222", pushes);
    }
}
