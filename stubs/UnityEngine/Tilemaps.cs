// Stand-in for the Unity engine: UnityEngine.Tilemaps (a tilemap's renderer, data only).
namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer
    {
    }
}
