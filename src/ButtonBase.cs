using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the game's buttons: squeezes while pressed, springs back and clicks on release.
/// </summary>
public class ButtonBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool wantJellyAnimation = true;
    public bool soundEff = true;

    public virtual void OnPointerDown(PointerEventData e)
    {
        if (wantJellyAnimation)
        {
            this.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f);
        }
    }

    public virtual void OnPointerUp(PointerEventData e)
    {
        if (wantJellyAnimation)
        {
            // The punch starts from scale 1, however far the squeeze got.
            this.transform.DOComplete();
            this.transform.localScale = Vector3.one;
            this.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.3f, 10, 1f);
        }

        if (soundEff)
        {
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.ButtonClick);
        }
    }
}
