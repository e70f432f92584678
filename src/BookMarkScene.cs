using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the saved bookmarks; the rows are rebuilt on every showing, so a change made in a replay
/// shows on return.
/// </summary>
public class BookMarkScene : SceneBase
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private BookmarkListItem listItemPrefab;
    [SerializeField]
    private Transform listItemParent;

    private ObjectPool<BookmarkListItem> listItemPool;
    private List<BookmarkListItem> listItemList;

    public override void PreInit()
    {
        base.PreInit();
        CountryManager.SetTextValue("bookmarkTitle", titleText);

        listItemPool = new ObjectPool<BookmarkListItem>(listItemPrefab, "BookmarkListItem", listItemParent, 10, 5);
        listItemList = new List<BookmarkListItem>();
    }

    public override void ShowWill()
    {
        base.ShowWill();

        for (int i = 0; i < listItemList.Count; i++)
        {
            listItemPool.Push(listItemList[i]);
        }
        listItemList.Clear();

        // The two saved lists run in parallel: a number and whether it is a holiday quiz.
        List<int> numList = Singleton<PlayerPrefsManager>.Instance.GetBookmarkNumList();
        List<bool> samiljeolList = Singleton<PlayerPrefsManager>.Instance.GetBookmarkSamiljeolList();

        for (int i = 0; i < numList.Count; i++)
        {
            QuizData quizData = Singleton<QuizDataManager>.Instance.GetQuizByQuizNum(samiljeolList[i] ? QuizDataType.SamilJeol : QuizDataType.Normal, numList[i]);

            BookmarkListItem item = listItemPool.Pop(true);
            item.InitBookmarkListItem(numList[i], samiljeolList[i], quizData.desc);
            listItemList.Add(item);
        }
    }
}
