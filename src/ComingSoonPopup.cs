/*
 * Localized "Coming soon" popup: PreInit fills the description text from the "comingSoonDesc" key,
 * and the constructor sets BackKeyState.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComingSoonPopup : PopupBase
{
    [SerializeField]
    private Text descText;

    public ComingSoonPopup()
    {
        BackKeyState = true;
    }

    public override void PreInit()
    {
        base.PreInit();
        CountryManager.SetTextValue("comingSoonDesc", descText);
    }
}
