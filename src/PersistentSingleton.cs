/*
 * Generic singleton base that keeps the first instance and survives scene loads.
 */
using UnityEngine;

//Persistent不會對OnDestroy和隨之被Destroy的Singleton重製Instance
public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
        }
        else if (Instance != this)
        {
            // A later duplicate destroys its own GameObject, so the first instance stays
            // registered.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
