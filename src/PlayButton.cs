/*
 * Title-screen play button. PreInit localizes its label and sizes the tween array. InitPlayButton
 * activates the button and fades in its text, then starts looping scale-and-fade pulses on each
 * shadow. ReleasePlayButton stops those loops and restores every shadow to opaque, unit scale and
 * hidden.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayButton : ButtonBase {

    [SerializeField]
    private Text playText;

    [SerializeField]
    private Image[] shadows;

    public float scaleAndFadeTime = 0.8f;

    private Tweener[] playTween;
   
    /// <summary>
    /// Must run before InitPlayButton and ReleasePlayButton, since both index playTween.
    /// </summary>
    public void PreInit()
    {
        CountryManager.SetTextValue("play", playText);

        playTween = new Tweener[shadows.Length];
    }

    public void InitPlayButton()
    {
        this.gameObject.SetActive(true);

        StartCoroutine(InitPlayShadows());
    }

    public void ReleasePlayButton()
    {
        // Stopping coroutines first keeps InitPlayShadows from starting more shadows after they
        // have been reset.
        StopAllCoroutines();

        playText.DOComplete();

        for(int i = 0; i < shadows.Length; i++)
        {
            shadows[i].DOComplete();
            shadows[i].DOKill(true);
            playTween[i].Kill();

            var shadowColor = shadows[i].color;
            shadows[i].color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, 1f);
            shadows[i].transform.localScale = Vector3.one;
            shadows[i].gameObject.SetActive(false);
        }
    }

    IEnumerator InitPlayShadows()
    {
        playText.color = new Color(1, 1, 1, 0);
        playText.DOFade(1, 0.4f).WaitForCompletion();         //DOFade를 이용해서 색 바꿔주기

        for (int i = 0; i < shadows.Length; i++) {
            shadows[i].gameObject.SetActive(true);

            shadows[i].DOFade(0f, scaleAndFadeTime).SetLoops(int.MaxValue);

            playTween[i] = shadows[i].transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), scaleAndFadeTime).SetLoops(int.MaxValue);
            // Staggers the shadows evenly across one pulse. With 0.8 seconds and 4 shadows, each
            // starts 0.2 seconds after the previous one.
            yield return new WaitForSeconds(scaleAndFadeTime / shadows.Length);
        }
    }
}
