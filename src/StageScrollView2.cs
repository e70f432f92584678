/*
 * Stage selection grid. StageGridAdpater builds one StageModel per cell, and StageViewHolder binds
 * each model to a reused cell view. UpdateStages rebuilds the whole list: a Samiljeol card first,
 * then one card per stage marked Clear, Doing or Lock from the saved progress, then a ComingSoon
 * card. It then scrolls the content toward the last viewed stage. Clicking a card sets
 * GlobalValue.currStageLevel and pushes the in-game scene, or opens a popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using System;
using UnityEngine.Events;

public class StageScrollView2 : MonoBehaviour
{
    public GridParams gridParams;

    [SerializeField]
    private Sprite _boxR40;

    [SerializeField]
    private Sprite _samiljeolSprite;

    /// <summary>
    /// Created in PreInitStageScrollView; everything else here assumes that has run.
    /// </summary>
    private StageGridAdpater stageGridAdapter;

    /// <summary>
    /// Set to true in PreInitStageScrollView and not changed in this class.
    /// </summary>
    public bool isFirst { get; private set; }

    public void PreInitStageScrollView()
    {
        isFirst = true;
        stageGridAdapter = new StageGridAdpater();
        stageGridAdapter.Init(gridParams);

        stageGridAdapter.BoxR40 = _boxR40;

        stageGridAdapter.SamiljeolSprite = _samiljeolSprite;

        // GetScaleMatch returns 0 for screens narrower than a 0.55 aspect ratio, so tall screens
        // get a fixed 720x1200 view size.
        if(GameUtil.GetScaleMatch() <= 0.1f)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(720f, 1200f);
        }
    }

    /// <summary>
    /// The parameter hides the isFirst property. On a first show nothing happens here, and
    /// StageSelectScene calls UpdateStages itself.
    /// </summary>
    public void InitStageScrollView(bool isFirst)
    {
        if(!isFirst)
        {
            UpdateStages();
        }
    }

    private void OnDestroy()
    {
        if(stageGridAdapter != null)
        {
            stageGridAdapter.Dispose();
        }
    }

    public void UpdateStages()
    {
        int cnt = Singleton<QuizDataManager>.Instance.stageCnt;            //퀴즈 데이터 스테이지 총 개수

        // Two extra slots: index 0 holds the Samiljeol card and index cnt+1 holds the ComingSoon
        // card, so stage i sits at index i+1.
        var dataModels = new StageModel[cnt + 2];

        var stageLevel = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel();

        var isAllClear = GameUtil.IsAllClear(stageLevel);

        dataModels[0] = new StageModel { stageIdx = -1, buttonType = StageButtonType.Samiljeol };

        for (int i = 0; i < cnt; i++)
        {
            int dataI = i + 1;
            dataModels[dataI] = new StageModel { stageIdx = i };

            // If the saved position is stage 3, stages 0–2 are Clear, stage 3 is Doing and later
            // stages are Lock. Once the progress is past the last quiz, every stage is Clear.
            if (i < stageLevel.stageIdx || isAllClear)
            {
                dataModels[dataI].buttonType = StageButtonType.Clear;
            }
            else if (i == stageLevel.stageIdx)
            {
                dataModels[dataI].buttonType = StageButtonType.Doing;
            }
            else
            {
                dataModels[dataI].buttonType = StageButtonType.Lock;
            }
        }

        //마지막 커밍순
        dataModels[cnt + 1] = new StageModel();
        dataModels[cnt + 1].buttonType = StageButtonType.ComingSoon;


        stageGridAdapter.ChangeModels(dataModels);

        int lastIdx = Singleton<PlayerPrefsManager>.Instance.GetLastViewStageLevel().stageIdx;

        int listLen = lastIdx + 1;
        
        float cellHeight = gridParams.cellPrefab.rect.height + 40f;

        // Treats the grid as three cells per row, and integer division floors the row. If the last
        // viewed stage index is 7, listLen is 8, giving row 2 and an offset of 2 * cellHeight.
        float stagePos = cellHeight * (listLen / 3);
        // The offset is clamped between 0 and one row past the last full row plus 10. With 20
        // stages, the upper limit is 7 * cellHeight + 10.
        gridParams.content.anchoredPosition = new Vector3(0,
                                Mathf.Clamp(stagePos,
                                            0,
                                            cellHeight * (cnt / 3 + 1) + 10          //border press space와 const
                                            ));         
    }

    /// <summary>
    /// Plain cell model. stageIdx is 0-based for stages and -1 for the Samiljeol card.
    /// </summary>
    public class StageModel
    {
        public int stageIdx;
        public StageButtonType buttonType;
    }

    /// <summary>
    /// Cell views are reused by the adapter, so every bind must reset whatever a previous model
    /// turned on.
    /// </summary>
    public class StageViewHolder : CellViewsHolder
    {
        public Button stageButton;
        public Image cardImage;
        public Image shadowImage;
        public Image smileImage;
        public Text stageIdxText;
        public Text clearedStageText;
        public Text comingSoonText;
        public GameObject lockImage;

        private int stageIdx;
        private StageButtonType buttonType;

        /// <summary>
        /// Looks up children by fixed names under Views and BG; renaming them in the prefab breaks
        /// these lookups. The click listener is added here, once per holder.
        /// </summary>
        public override void CollectViews()
        {
            base.CollectViews();

            var bgTrans = views.Find("BG");
            cardImage = bgTrans.GetComponent<Image>();
            shadowImage = views.Find("Shadow").GetComponent<Image>();
            smileImage = bgTrans.Find("Smile").GetComponent<Image>();
            stageIdxText = bgTrans.Find("StageNumText").GetComponent<Text>();
            lockImage = bgTrans.Find("LockImage").gameObject;
            clearedStageText = bgTrans.Find("ClearedStageNum").GetComponent<Text>();
            comingSoonText = bgTrans.Find("ComingSoon").GetComponent<Text>();

            stageButton = root.GetComponent<Button>();
            stageButton.onClick.AddListener(OnPressedStageButton);

            smileImage.color = GlobalValue.constData.gameColor.smileColor;

            comingSoonText.color = GlobalValue.constData.gameColor.stageLockTextColor;
        }

        protected override RectTransform GetViews()
        {
            return root.Find("Views") as RectTransform;
        }

        /// <summary>
        /// Hides every optional element and makes the button interactable again. Without this step,
        /// a recycled cell would keep the lock icon, texts or disabled state of its earlier model.
        /// </summary>
        public void InitCard(int stageIdx, StageButtonType buttonType, Sprite boxR40)        //카드 초기화
        {

            this.stageIdx = stageIdx;
            this.buttonType = buttonType;

            smileImage.gameObject.SetActive(false);
            stageIdxText.gameObject.SetActive(false);
            cardImage.sprite = boxR40;
            lockImage.gameObject.SetActive(false);
            clearedStageText.gameObject.SetActive(false);
            comingSoonText.gameObject.SetActive(false);


            stageButton.interactable = true;
        }

        void OnPressedStageButton()
        {
            if (Singleton<GameSceneManager>.Instance.isTransition)
            {
                return;
            }

            // Read on every click, so the Doing card always resumes at the current saved level.
            var playerStageLevel = Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel();

            switch (buttonType)
            {
                case StageButtonType.Clear:
                    // A cleared stage is replayed from its first level.
                    GlobalValue.currStageLevel = new StageLevel(stageIdx, 0);
                    break;
                case StageButtonType.Doing:
                    // Starting the current stage needs at least gameNeedStar stars; otherwise the
                    // star-shortage popup opens and no scene is pushed.
                    if (Singleton<PlayerPrefsManager>.Instance.GetStar()
                            < GlobalValue.constData.gameNeedStar)
                    {
                        //별 개수가 부족합니다.
                        Singleton<PopupManager>.Instance.ShowPopup(PopupType.StarLackPopup);
                        return;
                    }
                    GlobalValue.currStageLevel = playerStageLevel;
                    break;
                case StageButtonType.Lock:
                    // Normally unreachable, since locked cards are not interactable.
                    return;
                case StageButtonType.ComingSoon:
                    Singleton<PopupManager>.Instance.ShowPopup(PopupType.ComingSoonPopup);
                    return;
                case StageButtonType.Samiljeol:
                    int samiljeolIdx = Singleton<PlayerPrefsManager>.Instance.GetSamiljeolIdx();
                    Debug.Log("samiljeolIdx: " + samiljeolIdx);
                    // Wraps to 0 when the saved Samiljeol index has run past the Samiljeol quiz
                    // data. The resulting StageLevel carries this card's stageIdx of -1.
                    if (samiljeolIdx >= Singleton<QuizDataManager>.Instance.samilJeolQuizData.Count)
                    {
                        samiljeolIdx = 0;
                    }

                    GlobalValue.currStageLevel = new StageLevel(stageIdx, samiljeolIdx);
                    break;
                default:
                    return;
            }

            // Only the Clear, Doing and Samiljeol paths reach here; every other case returns
            // before the scene push.
            Singleton<GameSceneManager>.Instance.PushScene(SceneType.InGameScene);
        }

        public void SetSamilJeolCard(Sprite samiljeolSprite)
        {
            cardImage.sprite = samiljeolSprite;
            cardImage.color = Color.white;
            stageButton.interactable = true;
            // Fixed shadow colour for this card, not taken from ConstData.
            shadowImage.color = new Color(18f / 255f, 138f / 255f, 198f / 255f);
            stageIdxText.gameObject.SetActive(false);
        }

        public void SetCleardCard(int stageNum)
        {
            smileImage.gameObject.SetActive(true);
            clearedStageText.gameObject.SetActive(true);
            clearedStageText.text = stageNum.ToString();
            clearedStageText.color = GlobalValue.constData.gameColor.smileColor;


            SetCardAndShadow(GlobalValue.constData.gameColor.stageClearCardColor,
                                GlobalValue.constData.gameColor.stageClearShadowColor);
        }

        public void SetDoingCard(int stageNum)
        {
            SetStageText(stageNum, Color.white);

            SetCardAndShadow(GlobalValue.constData.gameColor.stageDoingCardColor,
                                GlobalValue.constData.gameColor.stageDoingShadowColor);
        }

        public void SetLockCard(int stageNum)
        {
            // Disabling interaction also blocks the press animation in StageButton2.
            stageButton.interactable = false;

            SetStageText(stageNum, GlobalValue.constData.gameColor.stageLockTextColor);

            lockImage.SetActive(true);

            SetCardAndShadow(GlobalValue.constData.gameColor.stageLockCardColor,
                                GlobalValue.constData.gameColor.stageLockShadowColor);
        }

        public void SetComingSoonCard()
        {
            lockImage.SetActive(true);
            comingSoonText.gameObject.SetActive(true);
            CountryManager.SetTextValue("comingSoon", comingSoonText);

            SetCardAndShadow(GlobalValue.constData.gameColor.stageLockCardColor,
                                GlobalValue.constData.gameColor.stageLockShadowColor);
        }

        void SetCardAndShadow(Color card, Color shadow)
        {
            cardImage.color = card;
            shadowImage.color = shadow;
        }

        void SetStageText(int stageNewIdx, Color textColor)
        {
            stageIdxText.text = stageNewIdx.ToString();
            stageIdxText.gameObject.SetActive(true);
            stageIdxText.color = textColor;
        }
    }

    /// <summary>
    /// Keeps the models in a list and tells the grid its item count. The grid then calls
    /// UpdateCellViewsHolder for each visible cell.
    /// </summary>
    public class StageGridAdpater : GridAdapter<GridParams, StageViewHolder>
    {
        List<StageModel> data = new List<StageModel>();

        public int CellCount { get { return data.Count; } }

        public Sprite BoxR40 { get; set; }
        public Sprite SamiljeolSprite { get; set; }

        protected override void UpdateCellViewsHolder(StageViewHolder viewHolder)
        {
            // itemIndex is the cell's position in data, so index 0 is the Samiljeol card.
            var stageModel = data[viewHolder.itemIndex];
            viewHolder.InitCard(stageModel.stageIdx, stageModel.buttonType, BoxR40);

            switch (stageModel.buttonType)
            {
                case StageButtonType.Clear:
                    // Displayed numbers are 1-based: stageIdx 0 shows "1".
                    viewHolder.SetCleardCard(stageModel.stageIdx + 1);
                    break;
                case StageButtonType.Doing:
                    viewHolder.SetDoingCard(stageModel.stageIdx + 1);
                    break;
                case StageButtonType.Lock:
                    viewHolder.SetLockCard(stageModel.stageIdx + 1);
                    break;
                case StageButtonType.ComingSoon:
                    viewHolder.SetComingSoonCard();
                    break;
                case StageButtonType.Samiljeol:
                    viewHolder.SetSamilJeolCard(SamiljeolSprite);
                    break;
            }
        }

        /// <summary>
        /// Appends models and resizes the grid to the new total, so existing cells are rebound.
        /// </summary>
        public void Add(params StageModel[] newModels)
        {
            data.AddRange(newModels);
            ChangeItemCountTo(data.Count);

        }

        public void ChangeModels(StageModel[] newModels)
        {
            // Clearing first turns Add into a full replacement; without it, each UpdateStages
            // would append a duplicate set of cards.
            data.Clear();
            Add(newModels);
        }
    }
}
