/*
 * Instance finds the scene's T on first use and caches it, logging an error if there is none. In
 * Awake, any other copy destroys its own component.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }
            
            return instance;
        }
    }

	protected virtual void Awake()
	{
		// チェック
		CheckInstance();
	}

	protected bool CheckInstance()
	{
		if (this == Instance)
			return true;
		// Destroys only this component, not its GameObject.
		Destroy(this);
		return false;
	}
}
