/*
 * Spawns the buff prefab at the target and parents it, so the buff object moves with the hit unit.
 */
using UnityEngine;

public class DamagerBuff : MonoBehaviour
{
    [SerializeField] private GameObject buffGo;
    public void Fire(Transform target)
    {
        GameObject go = Instantiate(buffGo, target.position, Quaternion.identity);
        go.transform.parent = target;
    }
}
