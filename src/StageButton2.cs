/*
 * Press feedback for a stage card: pointer down sinks the card image 14 units and pointer up
 * returns it. Presses are ignored during a scene transition or while the Button is not
 * interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StageButton2 : ButtonBase
{
    [SerializeField]
    private Image cardImage;

    private Button button;
    private void Awake()
    {
        button = GetComponent<Button>();
    }

    public override void OnPointerDown(PointerEventData e)
    {
        if (Singleton<GameSceneManager>.Instance.isTransition)
        {
            return;
        }

        // Locked cards have interactable set to false, so they neither sink nor pass the event to
        // ButtonBase.
        if(!button.interactable)
        {
            return;
        }

        base.OnPointerDown(e);

        cardImage.transform.DOLocalMoveY(-14f, 0.1f);
    }

    public override void OnPointerUp(PointerEventData e)
    {
        if (!button.interactable)
        {
            return;
        }

        base.OnPointerUp(e);

        cardImage.transform.DOLocalMoveY(0f, 0.2f);
    }
}
