/*
 * In Awake, snaps the object's x to the nearest half unit and its y to the nearest whole unit.
 */
using UnityEngine;

public class SetInitXY : MonoBehaviour
{
    void Awake()
    {
        // For example, x 3.3 becomes 6.6, rounds to 7 and ends as 3.5. Mathf.Round rounds halves
        // to even, so 1.25 becomes 2.5, rounds to 2 and ends as 1.0.
        float x = Mathf.Round(this.transform.position.x * 2) / 2;
        float y = Mathf.Round(this.transform.position.y);
        // Assigning a Vector2 also sets z to 0.
        this.transform.position = new Vector2(x, y);
    }
}
