/*
 * Lazy accessor for one component of type T. It returns the cached instance first, then any
 * instance in the scene, else a new GameObject named after T with T added. Subclasses such as
 * AdManager destroy later duplicates in Awake.
 */
using UnityEngine;

namespace GarmeRen
{
    /// <summary>
    /// Singleton Type
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : UnityEngine.Component
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        instance = obj.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
