using UnityEngine;
using UnityEngine.UI;

public class StarLackPopup : PopupBase
{
    [SerializeField]
    private Text descText;

    public StarLackPopup()
    {
        BackKeyState = true;
    }

    public override void PreInit()
    {
        base.PreInit();
        CountryManager.SetTextValue("starLackDesc", descText);
    }
}
