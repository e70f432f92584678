/*
 * Shows the player's star count and animates changes to it. Every change goes through
 * ChangeStarValue, which tweens CurrStar with DOTween so the label counts up or down. A gain also
 * shoots a star from a given point to the star icon of the current scene's star area. A loss tints
 * and shakes the icon, then floats a fading shadow upward.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarArea : MonoBehaviour
{
    [SerializeField]
    private Text starText;
    [SerializeField]
    private Image plusCircleBg;
    [SerializeField]
    private Image starIcon;
    [SerializeField]
    private Image starIconShadow;

    private int currStar;
    private Tween starTween;
    private Coroutine loseStarRoutine;

    /// <summary>
    /// The setter writes the label, so each step of the tween updates the text.
    /// </summary>
    public int CurrStar
    {
        get
        {
            return currStar;
        }
        set
        {
            currStar = value;
            starText.text = currStar.ToString();
        }
    }

    public void PreInit()
    {
        plusCircleBg.color = GlobalValue.constData.gameColor.mainColor1;
        starText.color = GlobalValue.constData.gameColor.mainColor1;
    }

    public void InitStarArea(int starValue)
    {
        starText.text = starValue.ToString();
        CurrStar = starValue;
    }

    /// <summary>
    /// Tweens the displayed count as an int, so going from 10 to 15 over 0.5s shows intermediate
    /// values such as 12. Calling again while a tween runs kills it, so the newest value is the one
    /// left on the label.
    /// </summary>
    public void ChangeStarValue(int newValue, float delay = 0f, float changeTime = 0.5f)
    {
        starTween.Kill();
        starTween = DOTween.To(() => CurrStar, x => CurrStar = x, newValue, changeTime).SetDelay(delay);
    }

    public void ChangeStarWithShootAnimation(int newValue, Vector2 startPosition)
    {
        SoundManager.Instance.PlayEffect(EffectSound.StarCountUp, 0f);
        StartCoroutine(StarAnimation.Instance.ShootStar(startPosition, GameSceneManager.Instance.GetCurrSceneStarArea().GetStarIconPos()));
        ChangeStarValue(newValue, 0f, 0.5f);
    }

    public void ChangeStarWithLoseAnimation(int newValue)
    {
        // The count starts moving after 0.5 s, once the icon's punch is under way. A running loss
        // animation is restarted rather than stacked.
        ChangeStarValue(newValue, 0.5f, 0.5f);
        if (loseStarRoutine != null)
            StopCoroutine(loseStarRoutine);
        loseStarRoutine = StartCoroutine(LoseStar());
    }

    public Vector2 GetStarIconPos()
    {
        return starIcon.transform.position;
    }

    private IEnumerator LoseStar()
    {
        // The shadow is put back at its origin, hidden and made fully opaque, so a restarted
        // animation begins from the same state.
        starIconShadow.transform.localPosition = Vector2.zero;
        starIconShadow.gameObject.SetActive(false);
        starIconShadow.DOFade(1f, 0f);

        starIcon.DOColor(GlobalValue.constData.gameColor.starHitColor, 0.1f);
        // Tints the icon to starHitColor, shakes it 30 degrees around z for 0.5 s, then fades it
        // back to white over 0.4 s.
        yield return starIcon.transform.DOPunchRotation(new Vector3(0f, 0f, 30f), 0.5f, 20, 1f).WaitForCompletion();
        starIcon.DOColor(Color.white, 0.4f);

        starIconShadow.gameObject.SetActive(true);
        starIconShadow.DOFade(0f, 0.6f);
        // The shadow rises 60 units while fading out over the same 0.6 s.
        yield return starIconShadow.transform.DOLocalMoveY(60f, 0.6f, false).WaitForCompletion();
    }
}
