using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物体池: startAmount inactive copies of prefab are made up front. GetPooledGameObject hands out an
/// inactive copy, which the caller places and activates; when every copy is in use another is made,
/// so it never returns null.
/// </summary>
public class SimpleObjectPooler : MonoBehaviour
{
    [SerializeField] private GameObject prefab;
    [SerializeField] private int startAmount = 10;
    private List<GameObject> pool;

    private void Awake()
    {
        if (pool == null) FillPool();
    }

    public GameObject GetPooledGameObject()
    {
        // Some callers ask in their own Awake or Start, before this Awake has run.
        if (pool == null) FillPool();

        for (int i = 0; i < pool.Count; i++)
        {
            // A copy destroyed with its scene reads as null and is passed over.
            if (pool[i] != null && !pool[i].activeSelf)
                return pool[i];
        }
        return AddOne();
    }

    private void FillPool()
    {
        pool = new List<GameObject>();
        for (int i = 0; i < startAmount; i++)
            AddOne();
    }

    private GameObject AddOne()
    {
        // Copies are not children of the pooler, so they do not follow or turn with its owner.
        GameObject go = Instantiate(prefab);
        go.SetActive(false);
        pool.Add(go);
        return go;
    }
}
