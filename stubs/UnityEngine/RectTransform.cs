// Stand-in for the Unity engine: RectTransform. anchoredPosition is taken as the local position
// (anchors at the parent's pivot); sizeDelta is data only.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        Vector2 _sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => _sizeDelta = value;
        }
    }
}
