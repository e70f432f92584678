using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of every popup PopupManager holds; it starts hidden and grows in when shown.
/// </summary>
public class PopupBase : MonoBehaviour
{
    public bool BackKeyState { get; set; }

    public virtual void PreInit()
    {
        gameObject.SetActive(false);
    }

    public virtual IEnumerator ShowPopup(float animationTime)
    {
        gameObject.SetActive(true);
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        yield return transform.DOScale(Vector3.one, animationTime).SetEase(Ease.OutBack).WaitForCompletion();
    }

    public virtual void HidePopup()
    {
        transform.DOKill(false);
        gameObject.SetActive(false);
    }

    public void OnPressedCloseButton()
    {
        Singleton<PopupManager>.Instance.PopHidePopup();
    }
}
