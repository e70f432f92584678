/*
 * Runs endless DOTween loops on the title backdrop: each fog drifts sideways and back, each sun
 * light shrinks to nothing and regrows, and each moon light pulses between full and 0.85 scale.
 * InitEnviromentAni starts the loops and records each fog's starting position.
 * ReleaseEnviromentAni completes and kills those tweens and restores the original positions and
 * scales. Release depends on a prior Init, because fogsOriPos is only created in PlayAnimations.
 */
using DG.Tweening;
using UnityEngine;

public class EnvironmentAnimation : MonoBehaviour
{
    public Transform[] fogs;            //안개부분
    public Transform[] lights;          //태양 부분
    public Transform[] moonLights;      //달 부분

    /// <summary>
    /// These arrays are sized but never filled.
    /// </summary>
    public Tweener[] lightScaleTweener;
    public Tweener[] moonLightTweener;

    /// <summary>
    /// Starting local positions of the fogs, captured in PlayAnimations and written back on
    /// release.
    /// </summary>
    private Vector2[] fogsOriPos;

    public void InitEnviromentAni()
    {
        PlayAnimations();
    }

    /// <summary>
    /// Each tween is completed before it is killed, then the transform is reset explicitly, so the
    /// next Init starts from the same pose.
    /// </summary>
    public void ReleaseEnviromentAni()
    {
        for(int i = 0; i < fogs.Length; i++)
        {
            fogs[i].DOComplete();
            fogs[i].DOKill(true);

            fogs[i].localPosition = fogsOriPos[i];
        }

        for(int i = 0; i < lights.Length; i++)
        {
            lights[i].DOComplete();
            lights[i].DOKill(true);
            
            lights[i].localScale = Vector3.one;
        }

        for(int i = 0; i < moonLights.Length; i++)
        {
            moonLights[i].DOComplete();
            moonLights[i].DOKill(true);
            moonLights[i].localScale = Vector3.one;
        }
    }

    private void PlayAnimations()
    {
        // These arrays are reallocated on every call, so positions captured by an earlier Init are
        // replaced.
        lightScaleTweener = new Tweener[lights.Length];
        moonLightTweener = new Tweener[moonLights.Length];
        fogsOriPos = new Vector2[fogs.Length];

        for (int i = 0; i < fogs.Length; i++)
        {
            fogsOriPos[i] = fogs[i].localPosition;
            // Random.Range(1, 3) with ints yields 1 or 2, so Pow(-1, n) is -1 or 1. A fog at x=100
            // therefore targets 60 or 140.
            float posX = fogs[i].localPosition.x + 40 * Mathf.Pow(-1, Random.Range(1, 3));

            fogs[i].DOLocalMoveX(posX, Random.Range(8f, 10f))
                .SetEase(Ease.Linear)
                .SetLoops(int.MaxValue, LoopType.Yoyo);
        }

        for (int i = 0; i < lights.Length; i++)
        {
            // Yoyo with int.MaxValue loops runs in effect forever: the light shrinks to zero over
            // 3 seconds, then grows back.
            lights[i].DOScale(Vector3.zero, 3f)
            .SetEase(Ease.Linear)
            .SetLoops(int.MaxValue, LoopType.Yoyo);
        }

        for (int i = 0; i < moonLights.Length; i++)
        {
            // Scale is reset to one first, so the pulse always runs between 1 and 0.85, whatever
            // state the moon was left in.
            moonLights[i].localScale = Vector3.one;

            moonLights[i].DOScale(new Vector3(0.85f, 0.85f, 0.85f), Random.Range(1f, 2f))
            .SetEase(Ease.Linear)
            .SetLoops(int.MaxValue, LoopType.Yoyo);
        }
    }
}
