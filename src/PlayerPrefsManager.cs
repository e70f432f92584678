/*
 * Keeps the player's saved progress and settings, serving reads from in-memory caches and saving
 * on every change. InitPlayerPrefs sets storage identifiers and optionally wipes everything. It
 * then loads the user record, two parallel bookmark lists and ad-video info through Easy Save 2,
 * using built-in defaults when an entry is absent or fails to load. Star count, reward count, last
 * stage and tutorial step share one UserInfo record, so each of their setters reads the whole
 * record, changes one field and saves it all. Smaller values go straight to PlayerPrefs, and the
 * sound and music switches go through EncryptedPlayerPrefs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public struct StageLevel {
  public int stageIdx;
  public int levelIdx;

  public StageLevel(int stIdx, int lvIdx) {
    stageIdx = stIdx;
    levelIdx = lvIdx;
  }

  public static bool operator== (StageLevel sl1, StageLevel sl2) {
    if (sl1.stageIdx != sl2.stageIdx) {
      return false;
    }
    if (sl1.levelIdx != sl2.levelIdx) {
      return false;
    }
    return true;
  }
  public static bool operator != (StageLevel sl1, StageLevel sl2) {
    return !(sl1 == sl2);
  }

  /// <summary>
  /// Indices are zero-based but shown one-based: StageLevel(0, 2) prints as "1-3".
  /// </summary>
  public override string ToString() {
    return (stageIdx + 1).ToString() + '-' + (levelIdx + 1).ToString();
  }

  public string ToStringForDebug() {
    return "Stage Idx: " + stageIdx + ", Level Idx: " + levelIdx;
  }
} 

/// <summary>
/// Saved and loaded as a whole by ES2; tutorialStep holds the TutorialStep enum as an int.
/// </summary>
[Serializable]
public class UserInfo {
    public int starCnt;
    public int currRewardStarCnt;
    public StageLevel lastSL;
    public int tutorialStep;
    public UserInfo() { }

    public void InitUserInfo(int starCnt, int currRewardStarCnt, StageLevel lastSL, TutorialStep tuto) {
        this.starCnt = starCnt;
        this.currRewardStarCnt = currRewardStarCnt;
        this.lastSL = lastSL;
        this.tutorialStep = (int) tuto;
    }
}

public class PlayerPrefsManager : Singleton<PlayerPrefsManager> {

  string userInfoFilePath;

  string bookmarkNumFilePath;

  string adVideoFilePath;

  string bookmarkIsSamiljeolPath;

  UserInfo userInfoCache;

  List<int> bookmarkNumListCache;
  List<bool> bookmarkIsSamiljeolListCache;

  GarmeRen.AdVideoInfo adVideoInfoCache;

  public void InitPlayerPrefs() {
    userInfoFilePath = "userInfo.txt";
    // Both bookmark lists are stored in the same file, each under its own tag.
    bookmarkNumFilePath = "bookmark.txt?tag=bookmark";
    bookmarkIsSamiljeolPath = "bookmark.txt?tag=bookmarkIsSamiljeolPath";
    adVideoFilePath = "advideo.txt";

    // The Sound and BGM settings further down go through EncryptedPlayerPrefs, which gets its keys
    // set here.
    EncryptedPlayerPrefs.keys = new string[] {
      "PLACEHOLDER_KEY_1", "PLACEHOLDER_KEY_2", "PLACEHOLDER_KEY_3", "PLACEHOLDER_KEY_4", "PLACEHOLDER_KEY_5"
    };

    // Wiping happens before loading, so after a reset every load below falls back to its default.
    if (GlobalValue.constData.gameReset) {
      DeleteAllData();
    }

    userInfoCache = ES2Load<UserInfo>(userInfoFilePath, InitUserInfo());
    bookmarkNumListCache = ES2LoadList<int>(bookmarkNumFilePath, InitbookmarkNumList());
    // Must follow the number-list load, because the default flag list is built with one false per
    // loaded bookmark number.
    bookmarkIsSamiljeolListCache = ES2LoadList<bool>(bookmarkIsSamiljeolPath, InitBookmarkSamiljeolList());
    adVideoInfoCache = ES2Load<GarmeRen.AdVideoInfo>(adVideoFilePath, InitAdVideoInfo());

  }

  public void DeleteAllData() {
    ES2.Delete(userInfoFilePath);
    ES2.Delete(bookmarkNumFilePath);
    ES2.Delete(bookmarkIsSamiljeolPath);
    ES2.Delete(adVideoFilePath);
    PlayerPrefs.DeleteAll();
  }

  void DeleteByFilePath(string filePath) {
    
  }

  /// <summary>
  /// get & set
  /// </summary>
  /// <returns></returns>
  public int GetStar() {
    return GetUserInfo().starCnt;
  }

  public void SetStar(int star) {
    var user = GetUserInfo();
    user.starCnt = star;
    SetUserInfo(user);
  }

  /// <summary>
  /// The total never drops below zero: 3 stars plus -5 saves 0.
  /// </summary>
  public void AddStar(int addStar) {
    var user = GetUserInfo();
    user.starCnt += addStar;
    user.starCnt = Mathf.Max(user.starCnt, 0);
    SetUserInfo(user);
  }
  
  public int GetCurrRewardStarCnt() {
    return GetUserInfo().currRewardStarCnt;
  }

  public void SetCurrRewardStarCnt(int star) {
    var user = GetUserInfo();
    user.currRewardStarCnt = star;
    SetUserInfo(user);
  }

  /// <summary>
  /// get & set
  /// </summary>
  /// <returns></returns>
  public StageLevel GetLastStageLevel() {
    return GetUserInfo().lastSL;
  }

  public void SetLastStageLevel(StageLevel sl) {
    var user = GetUserInfo();
    user.lastSL = sl;
    SetUserInfo(user);
  }

  /// <summary>
  /// get & set
  /// </summary>
  /// <returns></returns>
  public TutorialStep GetTutorialStep() {
    return (TutorialStep) GetUserInfo().tutorialStep;
  }

  public void SetTutorialStep(TutorialStep tuto) {
    var user = GetUserInfo();
    user.tutorialStep = (int) tuto;
    SetUserInfo(user);
  }

  /// <summary>
  /// get & set
  /// </summary>
  /// <returns></returns>
  public int GetShowReviewCnt() {
    return PlayerPrefs.GetInt("showReviewCnt", 0);
  }

  /// <summary>
  /// Adds to the stored count, which starts from 0 when the key is missing; a negative argument
  /// lowers it.
  /// </summary>
  public void SetAddShowReviewCnt(int add) {
    int currCnt = GetShowReviewCnt();
    currCnt += add;
    PlayerPrefs.SetInt("showReviewCnt", currCnt);
  }

  public GarmeRen.AdVideoInfo GetAdVideoInfo() {
    if (adVideoInfoCache != null) {
      return adVideoInfoCache;
    }

    adVideoInfoCache = ES2Load<GarmeRen.AdVideoInfo>(adVideoFilePath, InitAdVideoInfo());

    return adVideoInfoCache;
  }

  /// <summary>
  /// The cache takes the passed object itself and is saved at once, so later reads return that same
  /// instance.
  /// </summary>
  public void SetAdVideoInfo(GarmeRen.AdVideoInfo newAdVideoInfo) {
    adVideoInfoCache = newAdVideoInfo;
    ES2.Save(adVideoInfoCache, adVideoFilePath);
  }

  public List<int> GetBookmarkNumList() {
    if (bookmarkNumListCache != null) {
      return bookmarkNumListCache;
    }

    bookmarkNumListCache = ES2LoadList<int>(bookmarkNumFilePath, InitbookmarkNumList());

    return bookmarkNumListCache;
  }

  public List<bool> GetBookmarkSamiljeolList() {
    if (bookmarkIsSamiljeolListCache != null) {
      return bookmarkIsSamiljeolListCache;
    }

    bookmarkIsSamiljeolListCache = ES2LoadList<bool>(bookmarkIsSamiljeolPath, InitBookmarkSamiljeolList());

    return bookmarkIsSamiljeolListCache;
  }

  /// <summary>
  /// Reads the cache fields directly rather than through the lazy getters, so InitPlayerPrefs must
  /// have filled them. The lists are parallel: index i in both describes one bookmark. An entry
  /// counts as a duplicate only with the same number and flag, so quiz 5 may be stored once with
  /// false and once with true.
  /// </summary>
  public void AddBookmarkNumList(int newQuizNum, bool isSamiljeol) {
    for (int i = 0; i < bookmarkNumListCache.Count; i++) {
      if (bookmarkNumListCache[i] == newQuizNum) {
        if (bookmarkIsSamiljeolListCache[i] == isSamiljeol) {
          Debug.LogError("SAME QUIZ BOOKMARKED!!, QuizNum:" + newQuizNum);
          return;
        }
      }
    }

    bookmarkNumListCache.Add(newQuizNum);
    bookmarkIsSamiljeolListCache.Add(isSamiljeol);
    ES2.Save(bookmarkNumListCache, bookmarkNumFilePath);
    ES2.Save(bookmarkIsSamiljeolListCache, bookmarkIsSamiljeolPath);
  }

  /// <summary>
  /// Removes only the first entry matching both number and flag, at the same index in both lists to
  /// keep them aligned. When nothing matches, it logs and saves nothing.
  /// </summary>
  public void DeleteBookmarkNumList(int deleteQuizNum, bool isSamiljeol) {
    bool isSameQuiz = false;
    for (int i = 0; i < bookmarkNumListCache.Count; i++) {
      if (bookmarkNumListCache[i] == deleteQuizNum && bookmarkIsSamiljeolListCache[i] == isSamiljeol) {
        bookmarkIsSamiljeolListCache.RemoveAt(i);
        bookmarkNumListCache.RemoveAt(i);
        isSameQuiz = true;
        break;
      }
    }
    if (!isSameQuiz) {
      Debug.LogError("Delete quizNum is not found!!, quizNum:" + deleteQuizNum);
      return;
    }
    ES2.Save(bookmarkNumListCache, bookmarkNumFilePath);
    ES2.Save(bookmarkIsSamiljeolListCache, bookmarkIsSamiljeolPath);
  }

  /// <summary>
  /// get & set
  /// </summary>
  /// <returns></returns>
  public StageLevel GetLastViewStageLevel() {
    // Kept as two separate PlayerPrefs ints, giving StageLevel(0, 0) when neither has been set.
    return new StageLevel(
      PlayerPrefs.GetInt("lastView_Stage", 0),
      PlayerPrefs.GetInt("lastView_Level", 0)
    );
  }

  public void SetLastViewStageLevel(StageLevel sl) {
    PlayerPrefs.SetInt("lastView_Stage", sl.stageIdx);
    PlayerPrefs.SetInt("lastView_Level", sl.levelIdx);
  }

  /// <summary>
  /// get & set
  /// </summary>
  /// <returns></returns>
  public int GetSamiljeolIdx() {
    return PlayerPrefs.GetInt("samiljeolIdx", 0);
  }

  public int GetCurrRewardSamiljeolStarCnt() {
    return PlayerPrefs.GetInt("currRewardSamiljeolStarCnt", 0);
  }

  public int GetSamiljeolCrossViewCount() {
    return PlayerPrefs.GetInt("samiljeolCrossViewCount", 0);
  }

  public void SetSamiljeolIdx(int idx) {
    PlayerPrefs.SetInt("samiljeolIdx", idx);
  }

  public void SetCurrRewardSamiljeolStarCnt(int starCount) {
    PlayerPrefs.SetInt("currRewardSamiljeolStarCnt", starCount);
  }

  public void SetSamiljeolCrossViewCount(int viewCount) {
    PlayerPrefs.SetInt("samiljeolCrossViewCount", viewCount);
  }

  /// <summary>
  /// get & set
  /// </summary>
  /// <returns></returns>
  public bool GetSoundSetting() {
    // A missing key reads as 1, so both sound switches start on.
    return EncryptedPlayerPrefs.GetInt("Sound", 1) == 1 ? true : false;
  }

  public void SetSoundSetting(bool isOn) {
    EncryptedPlayerPrefs.SetInt("Sound", isOn ? 1 : 0);
  }
  
  public bool GetBGMSetting() {
    return EncryptedPlayerPrefs.GetInt("BGM", 1) == 1 ? true : false;
  }

  public void SetBGMSetting(bool isOn) {
    EncryptedPlayerPrefs.SetInt("BGM", isOn ? 1 : 0);
  }

  UserInfo InitUserInfo() {
    var user = new UserInfo();
    // A fresh player starts with 10 stars, no reward stars, stage 1-1 and the bookmark tutorial.
    user.InitUserInfo(10, 0, new StageLevel(0, 0), TutorialStep.BookmarkTutorial);
    return user;
  }

  GarmeRen.AdVideoInfo InitAdVideoInfo() {
    var adVideoInfo = new GarmeRen.AdVideoInfo();
    // The cooldown end is adCoolTimeHour hours after the moment this default is built.
    adVideoInfo.InitAdVidoeInfo(true, 0, DateTime.Now.AddHours(GarmeRen.AdManager.Instance.adCoolTimeHour));
    return adVideoInfo;
  }

  /// <summary>
  /// Loads from storage only while the cache is still null; later calls return the cached object.
  /// </summary>
  UserInfo GetUserInfo() {
    if (userInfoCache != null) {
      return userInfoCache;
    }
    userInfoCache = ES2Load<UserInfo>(userInfoFilePath, InitUserInfo());
    return userInfoCache;
  }

  /// <summary>
  /// Every single-field change saves the entire record.
  /// </summary>
  void SetUserInfo(UserInfo userInfo) {
    userInfoCache = userInfo;
    ES2.Save(userInfoCache, userInfoFilePath);
  }

  List<int> InitbookmarkNumList() {
    return new List<int>();
  }

  List<bool> InitBookmarkSamiljeolList() {
    var list = new List<bool>();
    foreach (var num in bookmarkNumListCache) {
      list.Add(false);
    }
    return list;
  }

  /// <summary>
  /// Returns the default when the identifier is absent or loading throws. The replacement exists
  /// only in memory until a later save. Callers build the default before the call, whether or not
  /// it ends up used.
  /// </summary>
  T ES2Load<T>(string identifier, T defaultT) {
    if (!ES2.Exists(identifier)) {
      return defaultT;
    }
    try {
      return ES2.Load<T>(identifier);
    }
    catch {
      return defaultT;
    }
  }

  List<T> ES2LoadList<T>(string identifier, List<T> defaultT) {
    if (!ES2.Exists(identifier)) {
      return defaultT;
    }
    try {
      return ES2.LoadList<T>(identifier);
    }
    catch {
      return defaultT;
    }
  }
}
