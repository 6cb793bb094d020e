// Stand-in for the Unity engine: the asset types (TextAsset, Sprite, AudioClip, Material). Art and sound
// are blank placeholders that only carry a name.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text ?? ""; }

        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;

        // the renderer that made this copy through Renderer.material
        internal Renderer owner;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }
}
