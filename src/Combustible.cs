/*
 * Swaps this object for a flame: it spawns the flame prefab at its position and hides itself, and
 * also destroys itself when destroy is set.
 */
using UnityEngine;

public class Combustible : MonoBehaviour
{
    [SerializeField] private bool destroy;
    public GameObject flame;
    public void Ignition()
    {
        Instantiate(flame, this.transform.position, Quaternion.identity);
        // The object is deactivated before any Destroy, so it disappears at once even though
        // Destroy only completes at the end of the frame.
        this.gameObject.SetActive(false);

        if (destroy)
        {
            Destroy(this.gameObject);
        }
    }
}
