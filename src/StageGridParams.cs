using UnityEngine;
using frame8.ScrollRectItemsAdapter.Util.GridView;

/// <summary>
/// Grid settings for the stage list; the two flags are not read.
/// </summary>
[System.Serializable]
public class StageGridParams : GridParams
{
    public bool realHorizontal;
    public bool realVertical;

    protected override void InitNonSerializedData()
    {
        base.InitNonSerializedData();

        // Logs the scroll axes once the base grid data is set up.
        Debug.Log("Called InitNonSer| horizon: " + scrollRect.horizontal + ", vertical: " + scrollRect.vertical);
    }
}
