using UnityEngine;

/// <summary>
/// Closes on the back key, as BackKeyState is set at construction.
/// </summary>
public class ComingSoonPopup : IPopup
{
    public ComingSoonPopup()
    {
        BackKeyState = true;
    }
}
