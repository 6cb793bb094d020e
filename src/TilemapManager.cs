/*
 * Keeps the current and previous tilemaps. SetupTilemap instantiates the chosen prefab and moves
 * the old current map into preTilemap, which UninstallTilemap then destroys.
 */
using UnityEngine;

public class TilemapManager : Singleton<TilemapManager>
{
    public GameObject preTilemap;
    public GameObject currTilemap;
    public GameObject[] Tilemaps;

    GameObject newTilemap;

    public void SetupTilemap(int id, Vector2 position)
    {
        newTilemap = Instantiate(Tilemaps[id], position, Quaternion.identity);
        preTilemap = currTilemap;
        currTilemap = newTilemap;
    }

    public void UninstallTilemap()
    {
        Destroy(preTilemap);
    }
}
