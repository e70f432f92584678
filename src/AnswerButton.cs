/*
 * Drives one quiz answer button. SolvingArea pops it from a pool and configures it with
 * InitAnswerButton for a text or O/X layout, then fades it in with ButtonFading. A press during
 * the Solving game state goes back to SolvingArea.CheckAnswer with the button's index. After the
 * round ends, ButtonChangeColor recolours the button, and the chosen button also gets a fill sweep
 * and a check mark. The solving reference and ansIdx stored at init are the button's only link
 * back to its owning area.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnswerButton : ButtonBase
{
    [SerializeField] Text answerText;
    [SerializeField] Image roundBG;
    [SerializeField] Image oxImage;
    /// <summary>
    /// Indexed by position: element 1 is used for X, and element 0 or 2 is used for O, depending on
    /// CountryManager.IsOXAnswerCountry.
    /// </summary>
    [SerializeField] Sprite[] oxSprites;
    /// <summary>
    /// Element 0 is shown for a correct pick and element 1 for an incorrect one.
    /// </summary>
    [SerializeField] Sprite[] checkMarkSprites;
    [SerializeField] Image checkMark;
    /// <summary>
    /// Overlay that takes the result colour and grows in from zero scale on one axis when this
    /// button is the correct or incorrect pick.
    /// </summary>
    [SerializeField] Image fillImage;

    RectTransform rectTrs;

    AnsType myAnsType;
    SolvingArea solving;
    int ansIdx;

    void Awake()
    {
        this.rectTrs = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// ansIdx is this button's position in the examples array, and CheckAnswer compares it with the
    /// correct index. The text and the O/X image are both hidden first, so only the element for
    /// ansType is made visible.
    /// </summary>
    public void InitAnswerButton(SolvingArea solving, AnsType ansType, int ansIdx, string ansText)
    {
        this.solving = solving;
        this.ansIdx = ansIdx;
        this.answerText.gameObject.SetActive(false);
        this.oxImage.gameObject.SetActive(false);
        
        switch (ansType)
        {
            case AnsType.TwoAns:
            case AnsType.FourAns: 
                Singleton<CountryManager>.Instance.SetFontByQuizLang(answerText, GlobalValue.constData.quizLang);
                this.answerText.text = ansText;
                this.answerText.gameObject.SetActive(true);
                break;

            case AnsType.OXAns:
                this.oxImage.gameObject.SetActive(true);
                this.oxImage.color = GlobalValue.constData.gameColor.mainColor2;
                
                if(ansText == "O")
                {
                    oxImage.sprite = Singleton<CountryManager>.Instance.IsOXAnswerCountry()? oxSprites[0] : oxSprites[2];
                }
                else if(ansText == "X")
                {
                    oxImage.sprite = oxSprites[1];
                }
                break;
        }

        SetSizeByAnsType(ansType);

        this.roundBG.color = GlobalValue.constData.gameColor.mainColor2;
        this.answerText.color = GlobalValue.constData.gameColor.mainColor2;

        // Alpha is forced to zero after colouring, so the button starts invisible and ButtonFading
        // can raise the text and background to full opacity.
        this.answerText.color = new Color(answerText.color.r, answerText.color.g, answerText.color.b, 0);
        this.roundBG.color = new Color(roundBG.color.r, roundBG.color.g, roundBG.color.b, 0);
        
        // Result visuals from an earlier use are hidden, because pooled buttons are reused across
        // quizzes.
        this.fillImage.gameObject.SetActive(false);
        this.checkMark.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Sizes are fixed per layout: 600x100 rows for four answers, 600x200 for two, and 300x400
    /// tiles for O/X. Any other type keeps the current size.
    /// </summary>
    void SetSizeByAnsType(AnsType ansType)
    {
        switch (ansType)
        {
            case AnsType.FourAns:
                this.rectTrs.sizeDelta = new Vector2(600,100);
                break;
            case AnsType.OXAns:
                this.rectTrs.sizeDelta = new Vector2(300,400);
                break;
            case AnsType.TwoAns:
                this.rectTrs.sizeDelta = new Vector2(600,200);
                break;
        }
    }

    public void ReleaseAnswerButton()
    {
        
    }
    
    public void OnPressedAnswerButton()
    {
        // Presses are ignored unless InGameManager reports the Solving state.
        if(Singleton<InGameManager>.Instance.gameState != GameState.Solving)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.ButtonClick);
        this.transform.DOPunchScale(new Vector3(0.15f,0.15f,0.15f), 0.3f, 5, 0);
        solving.CheckAnswer(ansIdx);
    }

    /// <summary>
    /// Only alpha is animated, to 1 over the given duration. ShowExamples passes 0, which makes the
    /// elements appear at once.
    /// </summary>
    public void ButtonFading(float ansButtonShowDuration)
    {
        this.answerText.DOFade(1f, ansButtonShowDuration);
        this.roundBG.DOFade(1f, ansButtonShowDuration);
        this.oxImage.DOFade(1f, ansButtonShowDuration);
    }

    /// <summary>
    /// The background colour is set instantly, while the text and O/X image tween to endTextcolor
    /// over ansButtonChangeColor seconds.
    /// </summary>
    public void ButtonChangeColor(ButtonType buttonType, AnsType ansType, Color endBGColor, Color endTextcolor, float ansButtonChangeColor)
    {
        this.roundBG.color = endBGColor;
        this.oxImage.DOColor(endTextcolor, ansButtonChangeColor);
        this.answerText.DOColor(endTextcolor, ansButtonChangeColor);

        switch (buttonType)
        {
            case ButtonType.Correct: 
            case ButtonType.InCorrect:
                this.fillImage.gameObject.SetActive(true);
                this.fillImage.color = endBGColor;
                
                switch (ansType)
                {
                    case AnsType.FourAns:
                        // From() makes the fill start at zero X scale and grow to its current
                        // scale, giving a horizontal sweep on wide four-answer rows. The taller
                        // layouts sweep vertically instead.
                        this.fillImage.transform.DOScaleX(0, ansButtonChangeColor).From().SetEase(Ease.OutExpo);
                        break;
                    
                    case AnsType.TwoAns:
                    case AnsType.OXAns:
                        this.fillImage.transform.DOScaleY(0, ansButtonChangeColor).From().SetEase(Ease.OutExpo);
                        break;
                }
                break;
            default:
                break;
        }

        // Dimming buttons get no check mark; only Correct and InCorrect show one.
        switch(buttonType)
        {
            case ButtonType.Correct:
            ShowCheckMark(true);
            break;

            case ButtonType.InCorrect:
            ShowCheckMark(false);
                break;
        }
    }

    void ShowCheckMark(bool isCorrect)
    {
        this.checkMark.sprite = isCorrect ? checkMarkSprites[0] : checkMarkSprites[1];
        this.checkMark.gameObject.SetActive(true);
    }
   
}
