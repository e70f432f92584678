namespace GarmeRen
{
    /// <summary>
    /// A rewarded-ad button that AdManager turns on and off with the ad cool time.
    /// </summary>
    public interface AdTimeListener
    {
        void ButtonEnable(bool enable);
    }
}
