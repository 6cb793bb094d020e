/*
 * Each frame, casts a ray 0.3 units straight down against the Platforms layer. When it hits, it
 * hides this object and spawns go in its place.
 */
using UnityEngine;

public class RaycastPlatforms : MonoBehaviour
{
    public GameObject go;

    private void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 0.3f, 1 << LayerMask.NameToLayer("Platforms"));
        // Draws the same ray as the cast, for debugging in the editor.
        Debug.DrawRay(transform.position, -Vector2.up * 0.3f, Color.blue);
        if (hit.collider != null)
        {
            // Deactivating stops Update, so go is spawned once per activation.
            this.gameObject.SetActive(false);
            Instantiate(go, transform.position, Quaternion.identity);
        }
    }
}
