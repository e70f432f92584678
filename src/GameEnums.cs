public enum AnsType
{
    FourAns,
    TwoAns,
    OXAns
}

public enum QuizType
{
    TextQuiz
}

public enum QuizDataType
{
    Normal,
    SamilJeol
}

public enum InGameType
{
    None,
    InGame,
    Bookmark
}

public enum GameEndType
{
    CorrectAnswer,
    WrongAnswer,
    TimeOut
}

public enum GameState
{
    EnterQuiz,
    Solving,
    EndEffect
}

public enum PopupType
{
    ShopPopup,
    RetryPopup,
    SettingPopup,
    StarLackPopup,
    StarEventPopup,
    ComingSoonPopup
}

public enum SceneType
{
    None,
    TitleScene,
    StageSelectScene,
    InGameScene,
    BookMarkScene,
    BookMarkInGameScene
}

public enum StageButtonType
{
    Clear,
    Doing,
    Lock,
    ComingSoon,
    Samiljeol
}

// Saved as an int in UserInfo, so the order must not change.
public enum TutorialStep
{
    None,
    BookmarkTutorial
}

// Indexes SoundManager.effectClips.
public enum EffectSound
{
    ButtonClick,
    InSelectStage,
    StageCircle,
    ShowExamples,
    Correct,
    Incorrect,
    TimeWarning,
    StarCountUp,
    CollectStar,
    GaugeFullStar
}

public enum ButtonType
{
    Correct,
    InCorrect,
    Dimming
}

// ResultArea declares a field of it and uses no member.
public enum ClearState
{
}
