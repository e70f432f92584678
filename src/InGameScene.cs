/// <summary>
/// The quiz screen, shared by normal play and bookmark replays; InGameManager runs the quiz.
/// </summary>
public class InGameScene : SceneBase
{
    public override void PreInit()
    {
        // Before base.PreInit hides the screen, since Instance finds only active objects.
        Singleton<InGameManager>.Instance.PreInitGameMgr();
        base.PreInit();
    }

    public override void ShowWill()
    {
        base.ShowWill();
        Singleton<InGameManager>.Instance.InitBeforeShow(starArea);
    }

    public override void ShowDone()
    {
        base.ShowDone();
        Singleton<InGameManager>.Instance.StartLogicFSM();
    }

    public override void DismissDone()
    {
        Singleton<InGameManager>.Instance.ReleaseGame(false);
        base.DismissDone();
    }
}
