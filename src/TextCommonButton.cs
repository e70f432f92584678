/*
 * A button with a background and an optional localized label; its colors and text are set once in
 * PreInitButton, and its CanvasGroup is faded to show and hide it. InitTextCommonButton hides it,
 * ShowButtonFade activates it and fades it in, and HideButtonFade fades it out and deactivates it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextCommonButton : ButtonBase
{
    [SerializeField]
    private Image bg;
    [SerializeField]
    private Text buttonText;
    [SerializeField]
    private string buttonTextKey;
    [SerializeField]
    private CanvasGroup canvasGroup;

    public void PreInitButton(Color bgColor, Color textColor)
    {
        if (bg != null)
        {
            bg.color = bgColor;
        }

        if (buttonText != null)
        {
            buttonText.color = textColor;

            // An empty key leaves the label's existing text in place.
            if (buttonTextKey != string.Empty)
            {
                CountryManager.SetTextValue(buttonTextKey, buttonText);
            }
        }
    }

    public void SetButtonText(string newTextKey)
    {
        CountryManager.SetTextValue(newTextKey, buttonText);
    }

    public void InitTextCommonButton()
    {
        gameObject.SetActive(false);
        buttonText.gameObject.SetActive(false);
    }

    public IEnumerator ShowButtonFade(float fadeTime = 0.15f, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        gameObject.SetActive(true);
        buttonText.gameObject.SetActive(true);

        // Without a CanvasGroup, or with a zero fade, the button just becomes active and its alpha
        // is left as it is.
        if (canvasGroup == null || fadeTime == 0f)
        {
            yield break;
        }

        canvasGroup.alpha = 0f;
        yield return DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1f, fadeTime).WaitForCompletion();
    }

    public IEnumerator HideButtonFade(float fadeTime = 0.3f, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        // On this instant path the object stays active; only the group's alpha, if there is a
        // group, drops to 0.
        if (canvasGroup == null || fadeTime == 0f)
        {
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 0f;
            }
            yield break;
        }

        canvasGroup.alpha = 1f;
        yield return DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0f, fadeTime).WaitForCompletion();

        gameObject.SetActive(false);
    }
}
