using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The question card of the quiz screen: number, question, tip and the bookmark toggle shown with
/// the feedback.
/// </summary>
public class QuizBoard : MonoBehaviour
{
    [SerializeField]
    private Image boardImage;
    [SerializeField]
    private Text quizNumText;
    [SerializeField]
    private Text descText;
    [SerializeField]
    private GameObject tipGroup;
    [SerializeField]
    private Text tipTitleText;
    [SerializeField]
    private Text tipText;
    [SerializeField]
    private BookmarkToggle bookmarkToggle;

    private Color boardColor;

    public void PreInit()
    {
        // The scene's board colour is the normal one the board returns to after a wrong answer.
        boardColor = boardImage.color;
        CountryManager.SetTextValue("tip", tipTitleText);
        bookmarkToggle.PreInitBookMarkButton();
    }

    /// <summary>
    /// Call before ShowProblemBoard; the board grows from nothing with its normal colour.
    /// </summary>
    public void SetContents()
    {
        boardImage.DOKill(false);
        boardImage.color = boardColor;
        tipGroup.SetActive(false);
        transform.localScale = Vector3.zero;
    }

    public void InitProblemBoard(int quizNum, bool isSamiljeol, string desc, string tip, string imgPath)
    {
        quizNumText.text = "Q" + quizNum;
        Singleton<CountryManager>.Instance.SetFontByQuizLang(descText, GlobalValue.constData.quizLang);
        descText.text = desc;
        Singleton<CountryManager>.Instance.SetFontByQuizLang(tipText, GlobalValue.constData.quizLang);
        tipText.text = tip;

        bookmarkToggle.InitBookMarkButton(quizNum, isSamiljeol, GameUtil.IsBookmarkedNum(quizNum, isSamiljeol), Singleton<PlayerPrefsManager>.Instance.GetTutorialStep());
    }

    public IEnumerator ShowProblemBoard()
    {
        gameObject.SetActive(true);
        yield return transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
    }

    public IEnumerator PlayEndEffect(GameEndType endType)
    {
        if (endType == GameEndType.WrongAnswer || endType == GameEndType.TimeOut)
        {
            yield return boardImage.DOColor(GlobalValue.constData.gameColor.quizBoardWrongColor, 0.5f).WaitForCompletion();
        }
        else
        {
            // Waits as long as the answers take to colour.
            yield return new WaitForSeconds(0.5f);
        }
    }

    public IEnumerator PlayFeedbackAnimation(bool haveTip)
    {
        // A bookmark replay has the result area's big toggle instead.
        if (GlobalValue.inGameType == InGameType.InGame)
        {
            bookmarkToggle.gameObject.SetActive(true);
        }

        if (haveTip)
        {
            tipGroup.SetActive(true);
            tipGroup.transform.localScale = Vector3.zero;
            yield return tipGroup.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
        }
    }

    public void ReleaseQuizBoard()
    {
        boardImage.DOKill(false);
        tipGroup.transform.DOKill(false);
        tipGroup.SetActive(false);
        bookmarkToggle.gameObject.SetActive(false);
    }
}
