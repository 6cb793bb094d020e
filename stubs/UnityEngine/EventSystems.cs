// Stand-in for the Unity engine: UnityEngine.EventSystems (the scripts only import it; touch buttons
// are pressed through the host's click command).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
