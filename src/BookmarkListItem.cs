using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the bookmark screen; tapping it replays that quiz.
/// </summary>
public class BookmarkListItem : MonoBehaviour
{
    [SerializeField]
    private Text numText;
    [SerializeField]
    private Text descText;
    [SerializeField]
    private Button button;

    private int quizNum;
    private bool isSamiljeol;

    void Awake()
    {
        // Added once; a pooled row keeps its listener and acts for the quiz it shows now.
        button.onClick.AddListener(OnPressedListItem);
    }

    public void InitBookmarkListItem(int quizNum, bool isSamiljeol, string desc)
    {
        this.quizNum = quizNum;
        this.isSamiljeol = isSamiljeol;

        numText.text = isSamiljeol ? ("삼일절 " + quizNum) : quizNum.ToString();

        int limit = GlobalValue.constData.bmDescLimit;
        Singleton<CountryManager>.Instance.SetFontByQuizLang(descText, GlobalValue.constData.quizLang);
        descText.text = desc.Length > limit ? desc.Substring(0, limit) + "..." : desc;
    }

    void OnPressedListItem()
    {
        GlobalValue.bookmarkQuizNum = quizNum;
        GlobalValue.bookmarkIsSamiljeol = isSamiljeol;
        Singleton<GameSceneManager>.Instance.PushScene(SceneType.BookMarkInGameScene);
    }
}
