/*
 * Builds and animates the answer buttons for one quiz. InitSolvingArea derives the layout from the
 * example strings, pops one pooled AnswerButton per example and positions them, and ShowExamples
 * slides them in. A button press comes back through CheckAnswer, which records the chosen index
 * and reports a correct or wrong ending to InGameManager. PlayEndEffect then recolours the buttons
 * using that recorded index, and MoveToLeftAnswers swings the group off screen. ReleaseSolvingArea
 * returns the buttons to the pool before the next quiz.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SolvingArea : MonoBehaviour
{
    [SerializeField] AnswerButton ansButtonPrefab;
    [SerializeField] Transform ansButtonParent;
    
    /// <summary>
    /// Position of the first O/X button; the second button mirrors it across the vertical axis.
    /// </summary>
    public Vector2 oxButtonLocalPos;
    /// <summary>
    /// Vertical spacing between the four-answer rows, which start at y = 200.
    /// </summary>
    public float fourButtonInterval;
    public Animator ansButtonEndMoveAnimator;

    ObjectPool<AnswerButton> ansButtonPool;
    List<AnswerButton> ansButtonList;
    List<Vector2> ansButtonOriPosList;
    AnsType myAnsType;

    /// <summary>
    /// answerIdx is the correct example index, and selectedIdx is the last pressed index, which
    /// DOColorAnswers reads.
    /// </summary>
    int answerIdx;
    int selectedIdx;

    void Awake()
    {
        // Buttons are pooled under ansButtonParent and reused across quizzes.
        this.ansButtonPool = new ObjectPool<AnswerButton>(ansButtonPrefab, "AnswerButton", this.ansButtonParent, 4, 4); 
        this.ansButtonList = new List<AnswerButton>();
        this.ansButtonOriPosList = new List<Vector2>();
    }

    public void InitSolvingArea(int answerIdx, string[] exampels)
    {
        // Undoes the x offset and tilt that MoveToLeftAnswers leaves on the parent.
        ansButtonParent.localPosition = new Vector3(0, ansButtonParent.localPosition.y);
        ansButtonParent.rotation = new Quaternion(0, 0, 0, 0);

        this.myAnsType = GameUtil.GetAnsType(exampels);
        this.answerIdx = answerIdx;
        SetAnswerButtons(myAnsType, exampels);
    }

    public void ReleaseSolvingArea()
    {
        for(int i = 0; i < ansButtonList.Count; i++)
        {
            ansButtonList[i].ReleaseAnswerButton();
            ansButtonPool.Push(ansButtonList[i]);
        }

        // Cleared so that the next SetAnswerButtons starts from an empty list.
        ansButtonList.Clear();        
    }

    void SetAnswerButtons(AnsType ansType, string[] examples)
    {
        for (int i = 0; i < examples.Length; i++)
        {
            // Each button gets its example index, which CheckAnswer later compares with answerIdx.
            // ShowExamples activates the buttons.
            AnswerButton ansbutton = ansButtonPool.Pop(false);
            ansbutton.InitAnswerButton(this, ansType, i, examples[i]);
            ansButtonList.Add(ansbutton);
        }

        SetPositionByAnsType(ansType);
    }

    void SetPositionByAnsType(AnsType ansType)
    {
        switch (ansType)
        {
            case AnsType.TwoAns: 
                // The two rows sit a quarter of this area's height above and below centre; for a
                // height of 800, that is y = 200 and y = -200.
                float xPos = this.GetComponent<RectTransform>().sizeDelta.y / 4;
                ansButtonList[0].transform.localPosition = new Vector2(0,xPos);
                ansButtonList[1].transform.localPosition = new Vector2(0,-xPos);
            break;

            case AnsType.OXAns:
                ansButtonList[0].transform.localPosition = this.oxButtonLocalPos;
                ansButtonList[1].transform.localPosition = new Vector2(-oxButtonLocalPos.x, oxButtonLocalPos.y);
            break;

            case AnsType.FourAns:
                for(int i = 0; i < ansButtonList.Count; i++)
                {
                    // Rows step down from y = 200; with an interval of 150, they sit at y = 200,
                    // 50, -100 and -250.
                    ansButtonList[i].transform.localPosition = new Vector2(0, 200 - fourButtonInterval * i);
                }
            break;
        
            default:
                break;
        }

        
    }

    void InitPositionAnsButton()
    {
        this.ansButtonOriPosList.Clear();
        
        for(int i = 0; i < ansButtonList.Count; i++)
        {
            ansButtonOriPosList.Add(ansButtonList[i].transform.localPosition);
        }
    }

    public IEnumerator ShowExamples()
    {
        for(int i = 0; i < ansButtonList.Count; i++)
        {
            this.ansButtonList[i].gameObject.SetActive(true);
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.ShowExamples, 0.1f * i);

            Vector3 endPos = ansButtonList[i].transform.localPosition;
            // Even-indexed buttons start 300 units left of their slot and odd ones 300 units
            // right, then slide into place.
            float startX = i % 2 == 0 ? (endPos.x - 300f) : (endPos.x + 300f); 
            ansButtonList[i].transform.localPosition = new Vector3(startX, endPos.y);
            
            // A zero-duration fade makes the button fully opaque at once, before it moves.
            ansButtonList[i].ButtonFading(0f);

            // Only the last button's tween is awaited, so all buttons slide together and the
            // coroutine ends when the last one lands.
            if( i < ansButtonList.Count - 1 )
            {
                ansButtonList[i].transform.DOLocalMove(endPos, 0.5f).SetEase(Ease.OutElastic, 0.1f);
            }
            else
            {
                yield return ansButtonList[i].transform.DOLocalMove(endPos, 0.5f).SetEase(Ease.OutElastic, 0.1f).WaitForCompletion();
            }
        }
    }

    public void CheckAnswer(int checkIdx)
    {
        this.selectedIdx = checkIdx;

        // Any index other than answerIdx ends the game as a wrong answer.
        if(this.answerIdx != checkIdx)
        {
            Singleton<InGameManager>.Instance.OnEndGame(GameEndType.WrongAnswer);
            return;
        }
        Singleton<InGameManager>.Instance.OnEndGame(GameEndType.CorrectAnswer);
    }

    public void PlayEndEffect(GameEndType endType)
    {
        float changeTime = 0.5f;

        switch(endType)
        {
            case GameEndType.CorrectAnswer:
                DOColorAnswers(true, true, changeTime);
            break;

            case GameEndType.WrongAnswer:
                DOColorAnswers(false, true, changeTime);
            break;

            case GameEndType.TimeOut:
                DOColorAnswers(false, false, changeTime);
            break;
        }
    }

    void DOColorAnswers(bool isRight, bool selected, float changeTime)
    {
        for(int i = 0; i < ansButtonList.Count; i++)
        {
            // Only the selected button gets the correct or incorrect colour and a check mark.
            // Every other button is dimmed, and on a timeout all buttons are dimmed.
            if(i == selectedIdx && selected)
            {
                if(isRight)
                {
                    ansButtonList[i].ButtonChangeColor(ButtonType.Correct, myAnsType, GlobalValue.constData.gameColor.quizCorrectColor, Color.white, changeTime);
                }
                else
                {
                    ansButtonList[i].ButtonChangeColor(ButtonType.InCorrect, myAnsType, GlobalValue.constData.gameColor.quizIncorrectColor, Color.white, changeTime);
                }
            }
            else
            {
                ansButtonList[i].ButtonChangeColor(ButtonType.Dimming, myAnsType, GlobalValue.constData.gameColor.quizAnsDimmingColor, GlobalValue.constData.gameColor.quizAnsDimmingColor, changeTime);
            }
        }
    }

    public IEnumerator MoveToLeftAnswers()
    {
        float moveTime = 0.4f;
        
        // The swing first takes 0.1 s to move to x 75 with a -10 degree tilt, then 0.3 s to move
        // to x -900 with a +10 degree tilt.
        ansButtonParent.DOLocalRotate(new Vector3(0f,0f,-10f), moveTime * 0.25f).SetEase(Ease.OutQuad);
        yield return ansButtonParent.DOLocalMoveX(75f, moveTime * 0.25f).SetEase(Ease.OutQuad).WaitForCompletion();
        ansButtonParent.DOLocalRotate(new Vector3(0f,0f,10f), moveTime * 0.25f).SetEase(Ease.OutQuad);
        yield return ansButtonParent.DOLocalMoveX(-900f, moveTime * 0.75f).SetEase(Ease.OutQuad).WaitForCompletion();
        
        // Rotation is reset after the move, and InitSolvingArea later resets the x position.
        ansButtonParent.localRotation = new Quaternion(0, 0, 0, 0);
    }
}
