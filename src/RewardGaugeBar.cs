/*
 * Animates a star reward gauge: it fades in, fills a shadow bar and then the main bar to the new
 * count, and whenever the count reaches the maximum it resets and flies a star to the scene's star
 * area before filling the remainder. PreInitRewardGaugeBar must run before the fill coroutine,
 * because it stores the flying star's start position. InitRewardGaugeBar hides the bar and zeroes
 * its alpha, so the fade starts from invisible. The CurrCnt setter rewrites the label, which lets
 * DOTween animate the number.
 */
using UnityEngine;
using System.Collections;
using GarmeRen;
using UnityEngine.UI;
using DG.Tweening;

public class RewardGaugeBar : MonoBehaviour
{
    [SerializeField]
    private Image gauge;
    [SerializeField]
    private Image gaugeShadow;
    [SerializeField]
    private Text gaugeText;
    [SerializeField]
    private Text rewardTitleText;
    [SerializeField]
    private CanvasGroup gaugeGroup;
    [SerializeField]
    private GameObject rewardParticle;
    [SerializeField]
    private Transform starIcon;
    [SerializeField]
    private Transform animationStar;

    /// <summary>
    /// Set by each Show call before any use; the CurrCnt label reads it.
    /// </summary>
    private int maxGaugeStarCnt;
    private float starAniTime = 0.7f;
    /// <summary>
    /// currVal and endVal are fill fractions in the range 0 to 1 of maxGaugeStarCnt.
    /// </summary>
    private float currVal;
    private float endVal;
    private int currCnt = 0;
    private Vector2 animStarStartPos;

    /// <summary>
    /// Tweening this property rewrites the label on every step, so the displayed count animates.
    /// </summary>
    public int CurrCnt
    {
        set
        {
            currCnt = value;
            gaugeText.text = "<color=#c6bdafff>" + currCnt + "</color>" + " " + "<color=#ffae0dff>" + "/" + maxGaugeStarCnt + "</color>";
        }

        get
        {
            return currCnt;
        }
    }

    public void PreInitRewardGaugeBar()
    {
        animStarStartPos = animationStar.localPosition;
    }

    public void InitRewardGaugeBar()
    {
        gameObject.SetActive(false);
        rewardParticle.SetActive(false);
        gaugeGroup.alpha = 0.0f;
    }

    public IEnumerator ShowAndFillRewardGaugeBar(int currCnt, int endCnt, int newValue, int maxGauge)
    {
        // A stageIdx of -1 marks a special stage, which gets a fixed title instead of the
        // localized "reward" text.
        if (GlobalValue.currStageLevel.stageIdx == -1)
            rewardTitleText.text = "특별 보상";
        else
        {
            CountryManager.SetTextValue("reward", rewardTitleText);
        }

        maxGaugeStarCnt = maxGauge;
        bool isFirst = true;
        gameObject.SetActive(true);
        Tweener textTween = null;

        // The fractions are clamped, so with currCnt 3, endCnt 12 and a maximum of 10, currVal is
        // 0.3 and endVal is 1.0.
        currVal = Mathf.Clamp((float)currCnt / maxGaugeStarCnt, 0.0f, 1.0f);
        endVal = Mathf.Clamp((float)endCnt / maxGaugeStarCnt, 0.0f, 1.0f);
        SetGaugeAndText(Mathf.Clamp(currCnt, 0, maxGaugeStarCnt), maxGaugeStarCnt);

        yield return gaugeGroup.DOFade(1.0f, 0.5f).WaitForCompletion();

        // Each pass fills one gauge. For example, going from 3 to 12 with a maximum of 10, pass
        // one fills to 1.0 and counts to 10. Since 12 is not below 10, pass two runs: endCnt
        // becomes 2, a star flies, the gauge fills to 0.2, and the loop stops.
        while (true)
        {
            if (isFirst == false)
            {
                // One full gauge is removed per completed pass; the remainder becomes this pass's
                // target.
                endCnt -= maxGaugeStarCnt;
                currCnt = 0;
                gaugeShadow.fillAmount = 0.0f;
                gauge.fillAmount = 0.0f;
                
                currVal = Mathf.Clamp((float)currCnt / maxGaugeStarCnt, 0.0f, 1.0f);
                endVal = Mathf.Clamp((float)endCnt / maxGaugeStarCnt, 0.0f, 1.0f);
                CurrCnt = 0;
                rewardParticle.SetActive(true);
                yield return StartCoroutine(GetStarAnimation(animStarStartPos, Singleton<GameSceneManager>.Instance.GetCurrSceneStarArea().GetStarIconPos()));
            }

            if (isFirst == false)
            {
                Singleton<SoundManager>.Instance.PlayEffect(EffectSound.CollectStar);
                Singleton<GameSceneManager>.Instance.GetCurrSceneStarArea().ChangeStarValue(newValue, 0.0f, 0.1f);
            }

            // If nothing is left to fill, any running count tween is finished at once and the loop
            // exits. For example, an exact maximum leaves endCnt 0 on pass two.
            if (currCnt == endCnt)
            {
                if (textTween != null)
                    textTween.Complete();

                if (isFirst == false)
                    CurrCnt = 0;

                break;
            }

            // Both bars restart from zero; the shadow bar leads to endVal and the main bar follows
            // later. This step is skipped when both counts are zero.
            if(endCnt != 0 || currCnt != 0)
            { 
                gaugeShadow.fillAmount = 0.0f;
                gauge.fillAmount = 0.0f;
                yield return DOTween.To(() => gaugeShadow.fillAmount, x => gaugeShadow.fillAmount = x, endVal, 0.3f).WaitForCompletion();
            }

            yield return new WaitForSeconds(0.2f);
            // Not awaited, so the label grows while the count and fill tweens run.
            gaugeText.transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f).WaitForCompletion();

            // The target is clamped to the maximum, so the label never shows more than a full
            // gauge.
            textTween = DOTween.To(() => CurrCnt, x => CurrCnt = x, Mathf.Clamp(endCnt,0, maxGaugeStarCnt), 0.3f);
            
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GaugeFullStar);
            yield return DOTween.To(() => gauge.fillAmount, x => gauge.fillAmount = x, endVal, 0.3f).WaitForCompletion();
            yield return gaugeText.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).WaitForCompletion();
            yield return new WaitForSeconds(0.05f);

            isFirst = false;

            // Less than a full gauge remains, so no further star is awarded.
            if (endCnt < maxGaugeStarCnt)
                break;
        }
    }

    /// <summary>
    /// Only sets the gauge to the starting count and fades it in; it has no fill loop, and the
    /// maximum comes from constData.
    /// </summary>
    public IEnumerator ShowAndFillRewardGaugeBar2(int currCnt, int endCnt, int newValue)
    {
        maxGaugeStarCnt = GlobalValue.constData.maxGaugeStarCnt;
        bool isFirst = true;
        gameObject.SetActive(true);
        Tweener textTween = null;

        currVal = Mathf.Clamp((float)currCnt / maxGaugeStarCnt, 0.0f, 1.0f);
        endVal = Mathf.Clamp((float)endCnt / maxGaugeStarCnt, 0.0f, 1.0f);
        SetGaugeAndText(Mathf.Clamp(currCnt, 0, maxGaugeStarCnt), maxGaugeStarCnt);

        yield return gaugeGroup.DOFade(1.0f, 0.3f).WaitForCompletion();
    }

    /// <summary>
    /// Gauge and shadow jump to currVal without tweening; the label is rewritten with maxCnt after
    /// the setter's own write.
    /// </summary>
    private void SetGaugeAndText(int curCnt, int maxCnt)
    {
        CurrCnt = curCnt;
        gaugeText.text = "<color=#c6bdafff>" + CurrCnt + "</color>" + " " + "<color=#ffae0dff>" + "/" + maxCnt + "</color>";
        gauge.fillAmount = currVal;
        gaugeShadow.fillAmount = currVal;
    }

    /// <summary>
    /// Pulses both icons from double size to normal, then shows the flying star at startPos, spins
    /// it 720 degrees and moves X and Y with different eases so the path curves, hiding the star on
    /// arrival.
    /// </summary>
    private IEnumerator GetStarAnimation(Vector2 startPos, Vector2 endPos)
    {
        animationStar.localScale = new Vector3(2f, 2f, 2f);
        starIcon.localScale = new Vector3(2f, 2f, 2f);

        starIcon.DOScale(Vector3.one, 0.4f).SetEase(Ease.InExpo);
        yield return animationStar.DOScale(Vector3.one, 0.4f).SetEase(Ease.InExpo).WaitForCompletion();

        animationStar.gameObject.SetActive(true);
        animationStar.localPosition = startPos;

        animationStar.DORotate(new Vector3(0f, 0f, 720f), starAniTime, RotateMode.FastBeyond360).SetEase(Ease.InQuint);
        animationStar.DOMoveX(endPos.x, starAniTime).SetEase(Ease.InBack, -10.0f);
        yield return animationStar.DOMoveY(endPos.y, starAniTime).SetEase(Ease.InQuint, 3.0f).WaitForCompletion();

        animationStar.gameObject.SetActive(false);
    }
}
