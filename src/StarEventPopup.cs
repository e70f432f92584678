public class StarEventPopup : PopupBase
{
    public StarEventPopup()
    {
        BackKeyState = true;
    }
}
