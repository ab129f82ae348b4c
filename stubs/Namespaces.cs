// Stand-in for the Unity engine: namespaces the scripts import but take nothing from (a namespace exists only with a type in it).
namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace GameDataEditor
{
    internal static class NamespaceMarker
    {
    }
}
