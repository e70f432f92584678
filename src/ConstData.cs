using UnityEngine;

/// <summary>
/// Palette shared by all screens; each field defaults to white so an unassigned color still renders
/// visibly.
/// </summary>
[System.Serializable]
public partial class GameColor
{
    public Color bgColor = Color.white;
    public Color mainColor1 = Color.white;
    public Color mainColor2 = Color.white;
    public Color mainColor3 = Color.white;
    public Color mainColor4 = Color.white;

    public Color buttonColor1 = Color.white;
    public Color buttonColor2 = Color.white;
    public Color buttonColor3 = Color.white;
    public Color buttonColor4 = Color.white;

    //북마크 화면에 쓰일 북마크 배경 색
    public Color bookMarkBG = Color.white;
    public Color bookmarkShadow = Color.white;

    // 인게임 북마크 아이콘
    public Color bookMarkDisable_ingame = Color.white;
    public Color bookMarkEnable_ingame = Color.white;

    //북마크 화면의 북마크 아이콘 색
    public Color bookMarkDisable_bookmark = Color.white;
    public Color bookMarkEnable_bookmark = Color.white;

    public Color correctTextShadow = Color.white;
    public Color incorrectTextShadow = Color.white;

    // 시잔 기계
    public Color timeGaugeColor = Color.white;
    public Color timeGaugeBgColor = Color.white;
    public Color timeHurryUpBgColor = Color.white;

    // 메인 스마일
    public Color smileColor = Color.white;
    // 메인 언스마일
    public Color unsmileColor = Color.white;

    // 배경 구름, 별, 스타 이펙트
    public Color elements = Color.white;
    public Color starHitColor = Color.white;

    // 인게임 셋팅버튼
    public Color settingButtonColor = Color.white;

    // 스테이지 클리어 카드 컬러, 그림자 컬러
    public Color stageClearCardColor = Color.white;
    public Color stageClearShadowColor = Color.white;

    public Color stageDoingCardColor = Color.white;
    public Color stageDoingShadowColor = Color.white;

    public Color stageLockCardColor = Color.white;
    public Color stageLockShadowColor = Color.white;

    // 잠금 스테이지 카드 글씨 색
    public Color stageLockTextColor = Color.white;

    // 문제 카드 틀렸을 때 컬러
    public Color quizBoardWrongColor = Color.white;

    // 틀린 선택지 디밍 컬러
    public Color quizAnsDimmingColor = Color.white;
    // 선택 틀렸을 때 컬러
    public Color quizIncorrectColor = Color.white;
    // 선택 맞췄을 때 컬러
    public Color quizCorrectColor = Color.white;

    // 스테이지 선택창 배경색
    public Color stageSelectBG = Color.white;

    // 타이틀 글씨 색
    public Color titleTextColor = Color.white;
}


/// <summary>
/// Project-wide tuning asset read through GlobalValue.constData; every timing, star and color value
/// below is taken from here at runtime, so edits apply without code changes.
/// </summary>
[CreateAssetMenu(fileName = "ConstData", menuName = "Const", order = 1)]
public partial class ConstData : ScriptableObject
{
    public GameColor gameColor;
    public SystemLanguage quizLang;
    /// <summary>
    /// Quiz countdown length in seconds, passed to GameTimer.InitGameTimer only for InGame play;
    /// bookmark replays never start the timer.
    /// </summary>
    public int gmaeTimeSec;
    public int maxGaugeStarCnt;
    /// <summary>
    /// Stars added to the reward preview when a non-holiday stage's last level is answered
    /// correctly.
    /// </summary>
    public int rewardStarFromOneQuiz;
    public int rewardStar;                  // 보상 MAX 기준
    public int rewardSamilJeolStar;         // 보상 MAX 기준
    public int levelCntByOneStage;          // 한 스테이지에 레벨이 몇개 인가
    /// <summary>
    /// Stars removed when a stage's last level is failed by a wrong answer or timeout.
    /// </summary>
    public int gameNeedStar;
    /// <summary>
    /// Remaining seconds at which the hurry-up warning begins.
    /// </summary>
    public int hurryUpTimeSec;

    public int showAdStarCost;

    public int bmDescLimit;
    public StageLevel bookmarkTutoSL;       // 북마크 튜토리얼을 보이기 위한 (Stage, Level)

    public int evnetAdMultiple;             // 이벤트 보상을 받기 위한 배수
    public int intersitialInterval;         // 광고 노출 횟수 0이면 매회, 1이면 1회 등등 숫자 만큼 광고 노춯 기회 만큼 제외
    public int[] showReviewLevel;           // 리뷰창 보여 줄 (LevelIdx)

    public int[] localPushIntervalDay;
    /// <summary>
    /// Index with the StarProducts enum value, so array order must match the enum order.
    /// </summary>
    public int[] starProductCost;   // enum StarProducts 의 인덱스로 접근

    public bool gameReset;
}
