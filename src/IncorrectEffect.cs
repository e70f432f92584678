using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen overlay that flashes on a wrong answer and pulses while time runs short.
/// </summary>
public class IncorrectEffect : MonoBehaviour
{
    [SerializeField]
    private Image effectImage;

    public IEnumerator PlayIncorrectEffect()
    {
        ShowEffectImage();
        yield return effectImage.DOFade(0.5f, 0.15f).WaitForCompletion();
        yield return effectImage.DOFade(0f, 0.35f).WaitForCompletion();
        effectImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pulses until the caller stops the coroutine and calls ReleaseEffects.
    /// </summary>
    public IEnumerator PlayHurryUpEffect()
    {
        ShowEffectImage();
        while (true)
        {
            yield return effectImage.DOFade(0.3f, 0.25f).WaitForCompletion();
            yield return effectImage.DOFade(0f, 0.25f).WaitForCompletion();
        }
    }

    public void ReleaseEffects()
    {
        effectImage.DOKill(false);
        effectImage.gameObject.SetActive(false);
    }

    void ShowEffectImage()
    {
        effectImage.DOKill(false);
        effectImage.color = new Color(effectImage.color.r, effectImage.color.g, effectImage.color.b, 0f);
        effectImage.gameObject.SetActive(true);
    }
}
