/*
 * Stage selection scene. It initializes the stage grid and title once, then refreshes the grid
 * each time the scene is shown.
 */
using GarmeRen;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectScene : SceneBase
{
    [SerializeField]
    private StageScrollView2 stageScrollView;

    private bool isFirst = true;

    [SerializeField]
    private Text titleText;

    public override void PreInit()
    {
        base.PreInit();
        stageScrollView.PreInitStageScrollView();

        CountryManager.SetTextValue("selectStageTitle", titleText);
    }

    public override void ShowWill()
    {
        base.ShowWill();
        
        stageScrollView.InitStageScrollView(isFirst);
    }

    public override void ShowDone()
    {
        base.ShowDone();

        AdManager.Instance.ShowBanner();

        // On the first show the grid is built only here, after the transition. On later shows both
        // ShowWill and ShowDone call UpdateStages.
        if(isFirst)
        {
            stageScrollView.UpdateStages();
        }

        else
        {
            stageScrollView.InitStageScrollView(isFirst);
        }

        isFirst = false;
    }
}
