/*
 * Extension helpers that format a Color as a hex string, compare a stage level with the player's
 * last stored one, and search a transform hierarchy by name.
 */
using UnityEngine;

public static class GameExtentions
{
    public static string ToHex(this Color color)
    {
        Color32 color32 = color;
        // Channels are written as R, G, B, A, so opaque red gives "#FF0000FF".
        return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color32.r, color32.g, color32.b, color32.a);
    }

    public static bool IsLast(this StageLevel sl)
    {
        if (sl == Singleton<PlayerPrefsManager>.Instance.GetLastStageLevel())
            return true;

        return false;
    }

    /// <summary>
    /// Direct children are checked first, then each subtree depth-first; the first match wins, and
    /// null is returned if there is none.
    /// </summary>
    public static Transform FindDeepChild(this Transform aParent, string aName)
    {
        Transform result = aParent.Find(aName);
        if (result != null)
            return result;

        foreach (Transform child in aParent)
        {
            result = child.FindDeepChild(aName);
            if (result != null)
                return result;
        }

        return null;
    }
}
