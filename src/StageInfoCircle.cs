/*
 * Shows a circle announcing the current stage. SetContents must run first: it shrinks the circle
 * to zero and activates it. ShowStageInfoCircle then scales it up with an overshoot, writes the
 * label in two steps and deactivates the object after a second. PreInitStageInfoCircle sets the
 * color and caches the localized "stage" word.
 */
using UnityEngine;
using System.Collections;
using GarmeRen;
using UnityEngine.UI;
using DG.Tweening;

public class StageInfoCircle : MonoBehaviour
{
    [SerializeField]
    private Image circleImage;
    [SerializeField]
    private Text stageInfoText;
    private string stageString;

    public void PreInitStageInfoCircle()
    {
        circleImage.color = GlobalValue.constData.gameColor.mainColor1;
        stageString = CountryManager.GetTextValue("stage");
    }

    public IEnumerator ShowStageInfoCircle(StageLevel currSL)
    {
        yield return transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.StageCircle);
        // A stageIdx of -1 is the special stage, which shows fixed text instead of a stage number.
        bool isSamiljeol = (currSL.stageIdx == -1);

        if(isSamiljeol)
        {
            stageInfoText.text = "삼일절\n";
            yield return new WaitForSeconds(0.4f);
            stageInfoText.text = "삼일절\n문제";
        }
        else
        {
            stageInfoText.text = stageString + "\n";
            yield return new WaitForSeconds(0.4f);
            // The zero-based index is shown one-based, so stageIdx 4 displays 5.
            stageInfoText.text = stageString + "\n" + (currSL.stageIdx + 1);
        }

        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
        yield return null;
    }

    public void SetContents()
    {
        this.transform.localScale = Vector3.zero;
        // A lone newline leaves the label visually blank until the show coroutine fills it.
        stageInfoText.text = "\n";
        this.gameObject.SetActive(true);
    }
}
