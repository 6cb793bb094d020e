/*
 * Spawns pooled jump, landing and dash effects at a given world position: each method takes an
 * object from its pooler, moves it there and activates it, and does nothing when the pooler
 * returns null.
 */
using UnityEngine;

public class CommonEffectGunner : Singleton<CommonEffectGunner>
{
    [SerializeField] private SimpleObjectPooler poolerJump;
    [SerializeField] private SimpleObjectPooler poolerGround;
    [SerializeField] private SimpleObjectPooler poolerDash;

    public void Jump(Vector2 v2)
    {
        GameObject instance = poolerJump.GetPooledGameObject();
        if (instance != null)
        {
            instance.transform.position = v2;
            instance.SetActive(true);
        }
    }
    public void Ground(Vector2 v2)
    {
        GameObject instance = poolerGround.GetPooledGameObject();
        if (instance != null)
        {
            instance.transform.position = v2;
            instance.SetActive(true);
        }
    }
    public void Dash(Vector2 v2,bool flip)
    {
        GameObject instance = poolerDash.GetPooledGameObject();
        if (instance != null)
        {
            instance.transform.position = v2;
            // Passing true leaves the sprite unflipped; false mirrors it.
            instance.GetComponent<SpriteRenderer>().flipX = !flip;
            instance.SetActive(true);
        }
    }


}
