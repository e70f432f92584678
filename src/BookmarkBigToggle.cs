using UnityEngine;

/// <summary>
/// The bookmark toggle of a replayed quiz's result, in the bookmark screen's colours.
/// </summary>
public class BookmarkBigToggle : BookmarkToggle
{
    protected override Color EnableColor { get { return GlobalValue.constData.gameColor.bookMarkEnable_bookmark; } }
    protected override Color DisableColor { get { return GlobalValue.constData.gameColor.bookMarkDisable_bookmark; } }

    public void PreInitBookmarkBigIcon()
    {
        PreInitBookMarkButton();
    }

    public void InitBookMarkBigButton(int quizNum, bool isSamiljeol, bool isOn)
    {
        InitBookMarkButton(quizNum, isSamiljeol, isOn, Singleton<PlayerPrefsManager>.Instance.GetTutorialStep());
    }
}
