/*
 * Singleton access point that hands out objects from one shared pool.
 */
using UnityEngine;

public class GhostPooler : Singleton<GhostPooler>
{
    [SerializeField] SimpleObjectPooler objectPooler;

    public GameObject GetGO()
    {
        return objectPooler.GetPooledGameObject();
    }
}
