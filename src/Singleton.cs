/// <summary>
/// The global name for GarmeRen.Singleton; both names share one instance.
/// </summary>
public class Singleton<T> : GarmeRen.Singleton<T> where T : UnityEngine.Component { }
