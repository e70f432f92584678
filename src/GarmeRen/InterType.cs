namespace GarmeRen
{
    public enum InterType
    {
        Admob,
        Iron
    }
}
