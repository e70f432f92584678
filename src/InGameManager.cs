/*
 * Drives one quiz round, with a PlayMaker FSM sequencing its steps through the QP_InGame actions.
 * PreInitGameMgr and InitBeforeShow prepare the widgets while the FSM is disabled, and
 * StartLogicFSM lets it run. The FSM states then call InitAndStartGame, the intro and start
 * animations, the end animation and the feedback routine. OnEndGame sends Correct or Incorrect to
 * the FSM and stores the end type that the end animation reads, so it must run first. NextQuiz and
 * RetryGame release the widgets but keep the FSM enabled, while ReleaseGame(false) turns it off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InGameManager : Singleton<InGameManager>
{
    [SerializeField]
    private PlayMakerFSM logicFSM;

    [SerializeField]
    private QuizBoard quizBoard;
    [SerializeField]
    private GameTimer gameTimer;
    [SerializeField]
    private SolvingArea solvingArea;
    [SerializeField]
    private ResultArea resultArea;
    [SerializeField]
    private IncorrectEffect incorrectEff;

    [SerializeField]
    private Text stageText;

    [SerializeField]
    private BackButton backButton;
    [SerializeField]
    private StageInfoCircle stageInfoCircle;

    /// <summary>
    /// Set by OnEndGame and read by PlayEndAnimationRoutine to choose between the correct and
    /// incorrect effects.
    /// </summary>
    private GameEndType gameEndType;

    private Coroutine startAnimationRoutine;
    /// <summary>
    /// True when the loaded quiz has a non-empty tip; it is passed to the feedback animation.
    /// </summary>
    private bool haveCurrQuizTip = false;

    private StarArea starArea;
    public GameState gameState { get; private set; }
    public bool IsPlaying { get; private set; }

    /// <summary>
    /// Kept so OnEndGame can stop the hurry-up effect and release its effects when the round ends.
    /// </summary>
    private Coroutine hurryUpRoutine;

    /// <summary>
    /// Set by RetryGame so that a retried first level skips the stage-info circle;
    /// ShowCurrStageAnimation clears it again.
    /// </summary>
    private bool isRetryGame = false;
    public void PreInitGameMgr()
    {
        quizBoard.PreInit();
        gameTimer.PreInit();
        resultArea.PreInit();

        stageInfoCircle.PreInitStageInfoCircle();

        IsPlaying = false;

        isRetryGame = false;
    }

	/// <summary>
	/// Keeps the FSM off until StartLogicFSM is called. IsPlaying becomes true here only for the
	/// InGame type, so bookmark replays stay false.
	/// </summary>
	public void InitBeforeShow(StarArea starArea)
    {
        this.starArea = starArea;
        logicFSM.enabled = false;

        quizBoard.SetContents();
        stageInfoCircle.SetContents();

        gameTimer.HideGameTimer(0f);
        IsPlaying = false;

        if (GlobalValue.inGameType == InGameType.InGame)
        {
            IsPlaying = true;
        }
	}

    public void StartLogicFSM()
    {
        logicFSM.enabled = true;
    }

    private int curQuizNum;
    private QuizDataType _curQuizType;

    public void InitAndStartGame()
    {
        gameState = GameState.EnterQuiz;

        // Resets the label to the localized stage text on every call; the stage number is appended
        // to it further down, so this must come first.
        CountryManager.SetTextValue("stage", stageText);

        bool isSammiljeol = false;

        QuizData quizData = new QuizData();

        switch (GlobalValue.inGameType)
        {
            case InGameType.InGame:
                StageLevel stageLevel = GlobalValue.currStageLevel;

                // Stage index -1 selects the Samiljeol set, where levelIdx picks the quiz.
                isSammiljeol = stageLevel.stageIdx == -1;

                StartCoroutine(backButton.HideButton(0));

                quizData = isSammiljeol ? QuizDataManager.Instance.GetSamiljeolQuiz(stageLevel.levelIdx) : QuizDataManager.Instance.GetQuizByStageLevel(stageLevel);
                // Saves the place to resume from: the stage level after the current one for normal
                // stages, or (-1, 0) for Samiljeol.
                PlayerPrefsManager.Instance.SetLastViewStageLevel(isSammiljeol ?
                    new StageLevel(-1, 0) :
                    GameUtil.GetNextStageLevel(GlobalValue.currStageLevel));

                // Only the InGame type gets a timer; bookmark replays are untimed and show the
                // back button instead.
                gameTimer.InitGameTimer(GlobalValue.constData.gmaeTimeSec);
                break;
            case InGameType.Bookmark:
                StartCoroutine(backButton.ShowButton(0.2f));

                isSammiljeol = GlobalValue.bookmarkIsSamiljeol;
                quizData = QuizDataManager.Instance.GetQuizByQuizNum(GlobalValue.bookmarkIsSamiljeol ? QuizDataType.SamilJeol : QuizDataType.Normal,
                    GlobalValue.bookmarkQuizNum);
                break;
            default:                    // 미션전이나, 다른 모드는 아직 없기때문에 엔드선언
                throw new UnityException("Ingame Type is wrong!!, type: " + GlobalValue.inGameType);
        }

        haveCurrQuizTip = quizData.tip != string.Empty;
        // The choices are shuffled before the answer index is looked up, so the index given to the
        // solving area matches the shuffled order.
        GameUtil.ShuffleExampels(quizData.examples);

        quizBoard.InitProblemBoard
         (
             quizData.quizNum,
             isSammiljeol,
             quizData.desc,
             quizData.tip,
             quizData.imgPath
        );


        solvingArea.InitSolvingArea(GameUtil.GetAnswerIdx(quizData.answer, quizData.examples), quizData.examples);
        curQuizNum = quizData.quizNum;
        StageLevel stageLv = GameUtil.GetStageLvelByQuizNum(quizData.quizNum);
        // For stage 0, level 2 this appends " 1-3" to the stage text; Samiljeol quizzes replace it
        // with "삼일절 " and the quiz number.
        stageText.text = isSammiljeol ? ("삼일절 " + quizData.quizNum) : stageText.text + " " + (stageLv.stageIdx + 1) + "-" + (stageLv.levelIdx + 1);

        quizBoard.SetContents();
        stageInfoCircle.SetContents();
    }

    public IEnumerator ShowCurrStageAnimation()
    {
        // The stage-info circle plays only for InGame on the first level of a stage, and not when
        // that level is being retried.
        if (GlobalValue.inGameType == InGameType.InGame && GlobalValue.currStageLevel.levelIdx == 0 && !isRetryGame)
            yield return stageInfoCircle.ShowStageInfoCircle(GlobalValue.currStageLevel);

        isRetryGame = false;
    }

    /// <summary>
    /// gameState becomes Solving only after the board, the examples and, for InGame, the timer have
    /// appeared; OnApplicationPause depends on that state.
    /// </summary>
    public IEnumerator PlayStartAnimationRoutine()
    {
        yield return quizBoard.ShowProblemBoard();
        yield return solvingArea.ShowExamples();

        if (GlobalValue.inGameType == InGameType.InGame)
        {
            yield return gameTimer.ShowGameTimer(0.2f);
            gameTimer.StartTimer();
        }

        gameState = GameState.Solving;
    }

    /// <summary>
    /// The repeating warning sound is stopped on every call. A second end after the first one is
    /// then ignored by the EndEffect guard.
    /// </summary>
    public void OnEndGame(GameEndType endType)
    {

        SoundManager.Instance.StopEffectRepeat();

        if (gameState == GameState.EndEffect)
        {
            return;
        }

        if (hurryUpRoutine != null)
        {
            StopCoroutine(hurryUpRoutine);
            hurryUpRoutine = null;
            incorrectEff.ReleaseEffects();
        }

        gameEndType = endType;

        gameTimer.StopTimer();

        switch (endType)
        {
            case GameEndType.CorrectAnswer:
                

                // Bookmark replays take the holiday flag of the bookmark, as InitAndStartGame does.
                bool isSammiljeol = GlobalValue.inGameType == InGameType.Bookmark ? GlobalValue.bookmarkIsSamiljeol : GlobalValue.currStageLevel.stageIdx == -1;

                int currRewardStarCnt;

                if (isSammiljeol)
                    currRewardStarCnt = PlayerPrefsManager.Instance.GetCurrRewardSamiljeolStarCnt();
                else
                    currRewardStarCnt = PlayerPrefsManager.Instance.GetCurrRewardStarCnt();

                // Normal stages add rewardStarFromOneQuiz only when IsLast() is true: with 3 stars
                // and a reward of 1, the values passed are 3 and 4. Other levels and all bookmark
                // replays pass equal values.
                if (GlobalValue.inGameType == InGameType.InGame)
                {
                    if(isSammiljeol)
                    {
                        // Samiljeol adds exactly 1 only when the stored Samiljeol index equals
                        // this level's index.
                        int addedReward = PlayerPrefsManager.Instance.GetSamiljeolIdx() == GlobalValue.currStageLevel.levelIdx ? 1 : 0;
                        resultArea.InitResultArea(currRewardStarCnt, currRewardStarCnt + addedReward, curQuizNum);
                    }
                    else
                        resultArea.InitResultArea(currRewardStarCnt, currRewardStarCnt + (GlobalValue.currStageLevel.IsLast() ? GlobalValue.constData.rewardStarFromOneQuiz : 0), curQuizNum);

                }
                else if (GlobalValue.inGameType == InGameType.Bookmark)
                {
                    resultArea.InitResultArea(currRewardStarCnt, currRewardStarCnt, curQuizNum);
                }
                
                SoundManager.Instance.PlayEffect(EffectSound.Correct, 0f);
                logicFSM.SendEvent("Correct");
                break;
            case GameEndType.TimeOut:
            case GameEndType.WrongAnswer:
                if(GlobalValue.inGameType == InGameType.InGame)
                {
                    // Losing costs stars only when IsLast() is true: with gameNeedStar 5 and 12
                    // stars, 5 are removed, and the star area animates to whatever GetStar then
                    // returns.
                    if (GlobalValue.currStageLevel.IsLast())
                    {
                        PlayerPrefsManager.Instance.AddStar(-GlobalValue.constData.gameNeedStar);
                        starArea.ChangeStarWithLoseAnimation(PlayerPrefsManager.Instance.GetStar());
                    }
                }
                

                SoundManager.Instance.PlayEffect(EffectSound.Incorrect, 0f);
                logicFSM.SendEvent("Incorrect");
                break;
        }

        // Setting EndEffect last makes any later call return early at the guard above.
        gameState = GameState.EndEffect;
    }

    public IEnumerator PlayEndAnimationRoutine()
    {
        gameState = GameState.EndEffect;
        solvingArea.PlayEndEffect(gameEndType);

        gameTimer.HideGameTimer(0.2f);

        if (gameEndType == GameEndType.WrongAnswer || gameEndType == GameEndType.TimeOut)
        {
            // Not awaited, so the incorrect effect runs alongside the board's end effect.
            StartCoroutine(incorrectEff.PlayIncorrectEffect());
        }

        yield return quizBoard.PlayEndEffect(gameEndType);

        // Only correct answers wait for the answers to slide left before FINISHED is sent to the
        // FSM.
        if (gameEndType == GameEndType.CorrectAnswer)
            yield return solvingArea.MoveToLeftAnswers();

        logicFSM.SendEvent("FINISHED");
    }

    public IEnumerator PlayFeedbackAnimationRoutine()
    {
        yield return quizBoard.PlayFeedbackAnimation(haveCurrQuizTip);
        yield return resultArea.PlayResultAreaAnimation();

        // IsPlaying is cleared only after the result animation completes; if the feedback state is
        // exited early, it stays set.
        IsPlaying = false;
    }

    public void PlayHurryUpEffect()
    {
        SoundManager.Instance.PlayEffectRepeat(EffectSound.TimeWarning);
        hurryUpRoutine = StartCoroutine(incorrectEff.PlayHurryUpEffect());
    }

    public void ReleaseGame(bool resetGame)
    {
        quizBoard.ReleaseQuizBoard();
        solvingArea.ReleaseSolvingArea();
        resultArea.ReleaseResultArea();

        // IsPlaying stays true when resetting for another attempt. With false the FSM is also
        // disabled and needs StartLogicFSM to run again.
        IsPlaying = resetGame;

        if (!resetGame)
        {
            logicFSM.enabled = false;
        }
    }

    public void NextQuiz()
    {
        ReleaseGame(true);
        logicFSM.SendEvent("NextQuiz");
    }

    public void RetryGame(int newValue)
    {
        ReleaseGame(true);
        isRetryGame = true;
        logicFSM.SendEvent("RetryQuiz");
    }

    bool isPaused = false;
    System.DateTime pausedTime;

    /// <summary>
    /// Time spent in the background is taken off the quiz timer, so a 3.5 s pause removes 3500 ms.
    /// Pauses outside Solving, while not playing, or while AdManager.isInterOn is true are ignored,
    /// and a resume with no recorded pause does nothing.
    /// </summary>
    public void OnApplicationPause(bool isPause)
    {
        if (gameState != GameState.Solving || !IsPlaying || GarmeRen.Singleton<GarmeRen.AdManager>.Instance.isInterOn)
            return;
        

        if(isPause)
        {
            this.isPaused = true;
            pausedTime = System.DateTime.Now;
        }
        else if(isPaused)
        {
            this.isPaused = false;
            var differTime = System.DateTime.Now - pausedTime;

            Debug.Log("DIFF: " + differTime.ToString());
            Debug.Log("DIFF: " + differTime.TotalMilliseconds.ToString());

            // Reduce
            gameTimer.RemoveMillisecondTime(differTime.TotalMilliseconds);
        }
            
    }
}
