// Stand-in for the Unity engine, which is not rebuilt here: only the base class that plug-ins derive from.
namespace UnityEngine
{
    public class MonoBehaviour
    {
    }
}
