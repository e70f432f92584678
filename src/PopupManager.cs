/*
 * Builds one instance of each popup prefab under popupRoot at startup and reuses them. Awake
 * creates the collections, so InitPopupManager must run after it and only once, since a second run
 * would add duplicate dictionary keys. ShowPopup starts a coroutine that fades in a pooled dimming
 * image, raises the popup above it and waits for the popup's own show animation; popupStack gets
 * the type only when that animation finishes. Hiding pops the type, hides the popup and fades its
 * dimming back into the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Shows popups one at a time as a stack, each over its own dimming image. PopHidePopup closes the
/// most recent popup first; back does so only when that popup's BackKeyState is true.
/// </summary>
public class PopupManager : Singleton<PopupManager> {

  [SerializeField]
  Transform popupRoot;

  [SerializeField]
  ShopPopup shopPopuprefab;
  [SerializeField]
  RetryPopup retryPopupPrefab;
  [SerializeField]
  StarLackPopup starLackPopupPrefab;
  [SerializeField]
  SettingPopup settingPopupPrefab;
  [SerializeField]
  StarEventPopup starEventPopupPrefab;
  [SerializeField]
  ComingSoonPopup comingSoonPopupPrefab;
  [SerializeField]
  Image dimmingPrefab;

  public float dimmingFadeTime;
  public float popupAnimationTime;

  public Stack<PopupType> popupStack { get; private set; }
  Dictionary<PopupType, PopupBase> popupDic;
  ObjectPool<Image> dimmingImgPool;
  Stack<Image> dimmingImgStack;

  bool isTransition = false;

  void Awake() {
    popupStack = new Stack<PopupType>();
    popupDic = new Dictionary<PopupType, PopupBase>();
    dimmingImgPool = new ObjectPool<Image>(dimmingPrefab, "dimming", popupRoot, 3, 2);
    dimmingImgStack = new Stack<Image>();

    // 임시로 여기에서 초기화
    isTransition = false;
  }

  public void InitPopupManager() {
    InitDimmings();
    InitPopups();
  }

  void InitDimmings() {

  }

  void InitPopups() {
    popupDic.Add(PopupType.ShopPopup, CreatePopup(PopupType.ShopPopup));
    popupDic.Add(PopupType.RetryPopup, CreatePopup(PopupType.RetryPopup));
    popupDic.Add(PopupType.SettingPopup, CreatePopup(PopupType.SettingPopup));
    popupDic.Add(PopupType.StarLackPopup, CreatePopup(PopupType.StarLackPopup));
    popupDic.Add(PopupType.StarEventPopup, CreatePopup(PopupType.StarEventPopup));
    popupDic.Add(PopupType.ComingSoonPopup, CreatePopup(PopupType.ComingSoonPopup));
  }

  PopupBase CreatePopup(PopupType popupType) {
    PopupBase newPopup = null;
    switch (popupType) {
      case PopupType.ShopPopup:
        newPopup = Instantiate(shopPopuprefab);
        break;
      case PopupType.RetryPopup:
        newPopup = Instantiate(retryPopupPrefab);
        break;
      case PopupType.SettingPopup:
        newPopup = Instantiate(settingPopupPrefab);
        break;
      case PopupType.StarLackPopup:
        newPopup = Instantiate(starLackPopupPrefab);
        break;
      case PopupType.StarEventPopup:
        newPopup = Instantiate(starEventPopupPrefab);
        break;
      case PopupType.ComingSoonPopup:
        newPopup = Instantiate(comingSoonPopupPrefab);
        break;
      default:
        throw new UnityException("PopupType is wrong!!");
    }

    // Passing false keeps the prefab's local layout under popupRoot.
    newPopup.transform.SetParent(popupRoot, false);
    newPopup.PreInit();
    return newPopup;
  }


  /// <summary>
  /// A request is dropped silently when its type was never created, another popup is still
  /// animating in, or the same type is already open.
  /// </summary>
  public void ShowPopup(PopupType showingPopup) {
    if (!IsInPopupDic(showingPopup)) {
      return;
    }
    if (isTransition) {
      return;
    }
    if (IsOverlapPopup(showingPopup)) {
      return;
    }
    StartCoroutine(ShowPopupRoutine(showingPopup));
  }

  void PushDimming() {
    var dimming = dimmingImgPool.Pop(true);
    // Placed last so it covers the popups already open; ShowPopupRoutine then moves the new popup
    // above it.
    dimming.transform.SetAsLastSibling();
    // Alpha is reset to 0 before fading to 0.5, whatever state the pooled image was left in.
    dimming.color = new Color(dimming.color.r, dimming.color.g, dimming.color.b, 0);
    dimming.DOFade(0.5f, dimmingFadeTime);

    dimmingImgStack.Push(dimming);
  }

  void PopDimming() {
    var dimming = dimmingImgStack.Pop();
    // Moved to the back so the fading image never covers the remaining popups; it goes back to the
    // pool only when the fade ends.
    dimming.transform.SetAsFirstSibling();

    dimming.DOFade(0, dimmingFadeTime).OnComplete(() => {
      dimmingImgPool.Push(dimming);
    });
  }

  IEnumerator ShowPopupRoutine(PopupType showingPopup) {
    isTransition = true;

    PushDimming();
    popupDic[showingPopup].transform.SetAsLastSibling();
    yield return popupDic[showingPopup].ShowPopup(popupAnimationTime);

    // Pushed only after the show animation, so during it PopHidePopup and the back key still see
    // the previous top popup.
    popupStack.Push(showingPopup);

    isTransition = false;
  }

  /// <summary>
  /// Each call undoes one ShowPopupRoutine: one type comes off popupStack and one image off
  /// dimmingImgStack, keeping popups and dimmings paired.
  /// </summary>
  public void PopHidePopup() {
    if (popupStack.Count == 0) {
      Debug.Log("Popup Stack count is 0");
      return;
    }

    var hidingPopup = popupStack.Pop();
    popupDic[hidingPopup].HidePopup();
    PopDimming();
  }

  // Back closes the top popup only when that popup allows it.
  public void BackKeyHidePopup() {
    // Peek needs a non-empty stack; GameSceneManager.Update checks the count before calling this.
    if (popupDic[popupStack.Peek()].BackKeyState) {
      PopHidePopup();
    }
  }

  bool IsInPopupDic(PopupType checkType) {
    foreach (KeyValuePair<PopupType, PopupBase> entry in popupDic) {
      if (checkType == entry.Key) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Scans the open popups so the same type cannot be shown twice at once.
  /// </summary>
  bool IsOverlapPopup(PopupType checkType) {
    foreach (PopupType popup in popupStack) {
      if (popup == checkType) {
        return true;
      }
    }
    return false;
  }
}
