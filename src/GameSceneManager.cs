/*
 * Drives screen navigation as a stack of scene types over a fixed set of SceneBase objects.
 * InitSceneManager builds the type-to-scene map once and shows the title screen. PushScene and
 * PopScene then move between screens with DOTween slides, and both calls are ignored while a slide
 * runs, because only the slide's completion clears isTransition. The Android back key in Update is
 * handed to PopupManager first; otherwise it pops a screen, and from the bottom screen it quits
 * the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameSceneManager : Singleton<GameSceneManager> {

  public float transitionTime;

  public bool isTransition { get; private set; }

  public bool disableTouch { get; set; } = false;

  [SerializeField]
  private SceneBase titleScene;
  [SerializeField]
  private SceneBase stageSelectScene;
  [SerializeField]
  private SceneBase inGameScene;
  [SerializeField]
  private SceneBase bookMarkScene;

  [SerializeField]
  private CanvasScaler _effectCanvas;

  private Dictionary<SceneType, SceneBase> sceneDic;
  private Stack<SceneType> sceneStack;


  /// <summary>
  /// Repeat calls rebuild nothing: the scene map and stack are built only on the first call, while
  /// the canvas scaling match and isTransition are reset every time.
  /// </summary>
  public void InitSceneManager() {
    _effectCanvas.matchWidthOrHeight = GameUtil.GetScaleMatch();
    if (sceneDic == null) {
      InitScenes();
    }
    isTransition = false;
  }

  void InitScenes() {
    sceneStack = new Stack<SceneType>();
    // InGameScene and BookMarkInGameScene share one SceneBase; PushScene tells them apart through
    // GlobalValue.inGameType.
    sceneDic = new Dictionary<SceneType, SceneBase>() {
      { SceneType.TitleScene, titleScene },
      { SceneType.StageSelectScene, stageSelectScene },
      { SceneType.InGameScene, inGameScene },
      { SceneType.BookMarkScene, bookMarkScene },
      { SceneType.BookMarkInGameScene, inGameScene },
    };

    foreach (var sceneType in sceneDic) {
      sceneType.Value.PreInit();
    }

    // The stack is still empty here, so the title screen is shown at once, without a slide.
    PushScene(SceneType.TitleScene);
  }

	void Update () {
    // For AOS back button
		if (Input.GetKeyDown(KeyCode.Escape)) {
      if (disableTouch) {
        return;
      }
      // Back goes to the topmost popup first, closing it when its BackKeyState allows; a screen is
      // popped only when no popup is open and no quiz is in play.
      if (Singleton<PopupManager>.Instance.popupStack.Count > 0) {
        Singleton<PopupManager>.Instance.BackKeyHidePopup();
      }
      else {
        if (!Singleton<InGameManager>.Instance.IsPlaying) {
          PopScene();
        }
      }
    }
	}

  public void PushScene(SceneType sceneType) {
    if (isTransition) {
      return;
    }

    // The type must be a key of sceneDic, which InitSceneManager builds; an unmapped type throws
    // from the dictionary indexer.
    var nextScene = sceneDic[sceneType];

    switch (sceneType) {
      case SceneType.InGameScene:
        GlobalValue.inGameType = InGameType.InGame;
        break;
      case SceneType.BookMarkInGameScene:
        GlobalValue.inGameType = InGameType.Bookmark;
        break;
      default:
        GlobalValue.inGameType = InGameType.None;
        break;
    }

    // The new type is pushed only after the slide has started, so GetCurrSceneType already reports
    // the new screen while it is still moving in.
    if (sceneStack.Count > 0) {
      // Change Effect
      ChangeScene(sceneDic[sceneStack.Peek()], nextScene, true);
    }
    else {
      nextScene.ShowWill();
      nextScene.ShowDone();
    }
    sceneStack.Push(sceneType);
  }

  public void PopScene() {
    if (isTransition) {
      return;
    }

    // Back on the last remaining screen exits the application instead of leaving the stack empty.
    if (sceneStack.Count == 1) {
      Application.Quit();
      return;
    }

    var currScene = sceneDic[sceneStack.Pop()];
    var prevScene = sceneDic[sceneStack.Peek()];

    ChangeScene(currScene, prevScene, false);
  }

  void ChangeScene(SceneBase currScene, SceneBase newScene, bool isPush) {
    isTransition = true;

    currScene.DimissWill();
    newScene.ShowWill();

    // When a scene has a child named Objects, only that child slides; otherwise the whole scene
    // transform moves.
    var currSceneTransform = currScene.transform.Find("Objects") ?? currScene.transform;
    var newSceneTransform = newScene.transform.Find("Objects") ?? newScene.transform;
    
    if (isPush) {
      // Push
      newSceneTransform.localPosition = new Vector2(720, 0);
      currSceneTransform.transform.localPosition = Vector2.zero;

      newSceneTransform.transform.DOLocalMoveX(0, transitionTime).SetDelay(0.1f);
      
      // Only this tween's completion finishes the change. Both tweens share transitionTime and the
      // same delay, so the entering scene is in place when ShowDone runs.
      currSceneTransform.transform.DOLocalMoveX(-300, transitionTime).SetEase(Ease.OutFlash).SetDelay(0.1f).OnComplete(() => {
        currScene.DismissDone();
        newScene.ShowDone();
        isTransition = false;
      });
    }
    else {
      // Pop
      newSceneTransform.transform.localPosition = new Vector2(-300, 0);

      // Pop mirrors push: the revealed scene returns from -300 while the current one slides out to
      // 720.
      newSceneTransform.transform.DOLocalMoveX(0, transitionTime);
      currSceneTransform.transform.DOLocalMoveX(720, transitionTime).SetEase(Ease.OutFlash).OnComplete(() => {
        currScene.DismissDone();
        newScene.ShowDone();
        isTransition = false;
      });
    }
  }

  public void OnPressedCoinArea() {
    Singleton<PopupManager>.Instance.ShowPopup(PopupType.ShopPopup);
  }

  /// <summary>
  /// Both read the top of sceneStack, so they need InitSceneManager to have pushed the title scene
  /// first.
  /// </summary>
  public StarArea GetCurrSceneStarArea() {
    return sceneDic[sceneStack.Peek()].starArea;
  }

  public SceneType GetCurrSceneType() {
    return sceneStack.Peek();
  }
}
