/*
 * Generic singleton base in which each Awake overwrites Instance, so the last one to wake wins.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
