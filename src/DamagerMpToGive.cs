/*
 * Gives the linked PlayerMP a fixed amount, mpToGive. Damager calls this once per frame that has a
 * new hit.
 */
using UnityEngine;

public class DamagerMpToGive : MonoBehaviour
{
    [SerializeField] private PlayerMP playerMP;
    [SerializeField] private int mpToGive;

    public void UpdataMP()
    {
        playerMP.UpdataMP(mpToGive);
    }
}
