/*
 * Absorbs the first four hits passed to Damageable, playing a sound and hiding one sprite per
 * absorbed hit; after that every hit goes through.
 */
using UnityEngine;

public class AvdolFlameGuard : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] sprites;
    [SerializeField]
    private AudioClip se;
    private int numberOfInstances = 4;

    public bool Damageable()
    {
        if (numberOfInstances == 0)
            return true;

        numberOfInstances--;
        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
        // The count runs 3, 2, 1, 0, so sprites are hidden from the last index to the first.
        sprites[numberOfInstances].color = new Color32(0, 0, 0, 0);

        return false;
    }
}
