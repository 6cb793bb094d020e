// Stand-in for the Unity engine: Renderer, SpriteRenderer, TrailRenderer (data only, nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool _enabled = true;
        Material _material;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        // like Unity, reading gives this renderer its own copy of the material
        public Material material
        {
            get
            {
                if (_material == null || _material.owner != this)
                {
                    Material source = _material == null ? new Material { name = "Sprites-Default" } : _material;
                    _material = new Material(source) { name = source.name + " (Instance)" };
                    _material.owner = this;
                }
                return _material;
            }
            set => _material = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size = Vector2.one;
    }

    public class TrailRenderer : Renderer
    {
        // there is no trail to clear
        public void Clear() { }
    }
}
