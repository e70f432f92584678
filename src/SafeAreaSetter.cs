/*
 * On the three tall iPhone resolutions, shifts this RectTransform once in Awake to clear the notch
 * area. Top-stretched elements move down 93.8 units and bottom-stretched ones move up; if both
 * flags are set, only the top flag applies.
 */
using UnityEngine;

public class SafeAreaSetter : MonoBehaviour
{
    [SerializeField]
    private bool isTopStretch;

    [SerializeField]
    private bool isBottomStretch;

    private void Awake()
    {
        if(GameUtil.IsIphoneXorXSorXR())
        {
            var rectTrans = transform.GetComponent<RectTransform>();
            var ancPos = rectTrans.anchoredPosition;
            if(isTopStretch)
            {
                ancPos.y -= 93.8f;
            }
            else if(isBottomStretch)
            {
                ancPos.y += 93.8f;
            }

            rectTrans.anchoredPosition = ancPos;
        }
    }
}
