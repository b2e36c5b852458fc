/*
 * Holds one T, created when the static field is initialised and exposed through Instance.
 */
using UnityEngine;


public class Singleton<T> where T : class, new()
{
    private static readonly T _instance = new T();

    protected Singleton()
    {
        if (_instance == null)
        {
            Debug.LogError(typeof(T) + "is nothing");
        }
    }

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

}
