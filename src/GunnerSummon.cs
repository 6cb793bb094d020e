using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons prefab at this gunner's position. Every summon is kept in a list: one that has turned
/// itself off is used again, and ListActiveFalse turns them all off.
/// </summary>
public class GunnerSummon : MonoBehaviour
{
    [SerializeField] private GameObject prefab;
    private List<GameObject> summons = new List<GameObject>();

    public void Fire()
    {
        FireGO().SetActive(true);
    }

    /// <summary>
    /// Returns the summon inactive, placed at the gunner; the caller sets it up and activates it.
    /// </summary>
    public GameObject FireGO()
    {
        GameObject go = null;
        for (int i = 0; i < summons.Count; i++)
        {
            if (summons[i] != null && !summons[i].activeSelf)
            {
                go = summons[i];
                break;
            }
        }
        if (go == null)
        {
            go = Instantiate(prefab);
            go.SetActive(false);
            summons.Add(go);
        }
        go.transform.position = transform.position;
        return go;
    }

    public void ListActiveFalse()
    {
        for (int i = 0; i < summons.Count; i++)
        {
            if (summons[i] != null)
                summons[i].SetActive(false);
        }
    }
}
