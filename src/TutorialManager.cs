using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the tutorial pointers; only the bookmark tutorial exists.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    [SerializeField]
    private GameObject bookmarkTutoPointer;
    [SerializeField]
    private Text bookmarkTutoText;

    public void InitTutorialManager()
    {
        bookmarkTutoPointer.SetActive(false);
    }

    public void ShowTutorial(TutorialStep step)
    {
        if (step == TutorialStep.BookmarkTutorial)
        {
            CountryManager.SetTextValue("bookmarkTuto", bookmarkTutoText);
            bookmarkTutoPointer.SetActive(true);
        }
    }

    public void ReleaseTutorial(TutorialStep step)
    {
        if (step == TutorialStep.BookmarkTutorial)
        {
            bookmarkTutoPointer.SetActive(false);
        }
    }
}
