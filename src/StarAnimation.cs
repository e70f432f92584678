using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A star that flies to a star area when stars are gained.
/// </summary>
public class StarAnimation : Singleton<StarAnimation>
{
    [SerializeField]
    private Transform star;

    public IEnumerator ShootStar(Vector2 from, Vector2 to)
    {
        float shootTime = 0.6f;

        star.gameObject.SetActive(true);
        star.localPosition = from;

        // X and Y use different eases so the path curves.
        star.DOMoveX(to.x, shootTime).SetEase(Ease.InBack);
        yield return star.DOMoveY(to.y, shootTime).SetEase(Ease.InQuint).WaitForCompletion();

        star.gameObject.SetActive(false);
    }
}
