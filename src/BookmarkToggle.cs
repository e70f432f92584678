/*
 * Bookmark toggle for a single quiz. InitBookMarkButton sets the toggle state and icon colour for
 * quizNum without saving anything. OnPressedBookmarkButton then adds the quiz to, or removes it
 * from, PlayerPrefsManager's bookmark list when the user flips the toggle. The isInit flag keeps
 * the toggle callback inert during initialisation. The pointer handlers play scale animations on
 * the icon only.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BookmarkToggle : ButtonBase
{
    [SerializeField] Toggle toggle;
    [SerializeField] Image bookmarkBG;
    [SerializeField] Image bookmarkIcon;

    int quizNum;
    bool isInit = false;
    bool isSamiljeol;
    TutorialStep currTutoStep;

    /// <summary>
    /// Virtual, so a subclass can supply different enabled and disabled icon colours.
    /// </summary>
    protected virtual Color EnableColor { get { return GlobalValue.constData.gameColor.bookMarkEnable_ingame; } }
    protected virtual Color DisableColor { get { return GlobalValue.constData.gameColor.bookMarkDisable_ingame; } }
    
    public void PreInitBookMarkButton()
    {
        this.bookmarkBG.color = GlobalValue.constData.gameColor.bookMarkBG;
        this.bookmarkBG.GetComponent<Shadow>().effectColor = GlobalValue.constData.gameColor.bookmarkShadow;
        this.bookmarkIcon.color = DisableColor;
    }

    public void InitBookMarkButton(int quizNum, bool isSamiljeol, bool isOn, TutorialStep currTutoStep)
    {
        // isInit is cleared before toggle.isOn is assigned. If the value-changed callback fires
        // and reaches OnPressedBookmarkButton, it returns early and nothing is written to storage.
        this.isInit = false;
        this.toggle.isOn = isOn;
        this.quizNum = quizNum;
        this.currTutoStep = currTutoStep;
        this.isSamiljeol = isSamiljeol;

        ChangeBookMarkIcon(isOn);
        
        this.gameObject.SetActive(false);
        this.isInit = true;
    }

    public void OnPressedBookmarkButton(bool isOn)
    {
        if(!isInit) return;
        ChangeBookMarkIcon(isOn, true);

        if (isOn)
        {
            // The bookmark tutorial is released only when no tutorial step was passed in at init.
            if( currTutoStep == TutorialStep.None)
            {
                Singleton<TutorialManager>.Instance.ReleaseTutorial(TutorialStep.BookmarkTutorial);
            }
            
            Singleton<PlayerPrefsManager>.Instance.AddBookmarkNumList(quizNum, isSamiljeol);
        }
        else
        {
            Singleton<PlayerPrefsManager>.Instance.DeleteBookmarkNumList(quizNum, isSamiljeol);
        }
    }

    public void ChangeBookMarkIcon(bool isOn, bool isFade = false)
    {
        Color changeColor = isOn ? EnableColor : DisableColor;
        // DOComplete first finishes any running colour tween, so a quick re-toggle does not end on
        // the older colour. Without isFade, the colour changes in zero time.
        this.bookmarkIcon.DOComplete();
        this.bookmarkIcon.DOColor(changeColor, isFade ? 0.3f : 0f);
    }

    public override void OnPointerDown(PointerEventData e)
    {
        if (wantJellyAnimation)
        {
            this.bookmarkIcon.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.2f);
        }
    }

    public override void OnPointerUp(PointerEventData e)
    {
        if (wantJellyAnimation)
        {
            // The press-down shrink is completed and the scale is reset to one, so the punch
            // always starts from normal size.
            this.bookmarkIcon.transform.DOComplete();
            this.bookmarkIcon.transform.localScale = Vector3.one;
            this.bookmarkIcon.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f, 10, 5f);
        }
        
        if(soundEff)
        {
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.ButtonClick);
        }
    }
}
