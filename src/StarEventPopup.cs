public class StarEventPopup : PopupBase
{
}
