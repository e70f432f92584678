using System.Collections;
using UnityEngine;

/// <summary>
/// Back button on a screen; pressing it leaves the screen.
/// </summary>
public class BackButton : ButtonBase
{
    public IEnumerator ShowButton(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.gameObject.SetActive(true);
    }

    public IEnumerator HideButton(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.gameObject.SetActive(false);
    }

    public void OnPressedBackButton()
    {
        Singleton<GameSceneManager>.Instance.PopScene();
    }
}
