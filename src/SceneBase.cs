using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One screen that GameSceneManager shows and hides; the screens override the steps they need.
/// </summary>
public class SceneBase : MonoBehaviour
{
    public Image bg;
    public StarArea starArea;

    public virtual void PreInit()
    {
        starArea.PreInit();
        this.gameObject.SetActive(false);
    }

    public virtual void ShowWill()
    {
        this.gameObject.SetActive(true);
        starArea.InitStarArea(Singleton<PlayerPrefsManager>.Instance.GetStar());
    }

    public virtual void ShowDone()
    {
    }

    public virtual void DimissWill()
    {
    }

    public virtual void DismissDone()
    {
        this.gameObject.SetActive(false);
    }
}
