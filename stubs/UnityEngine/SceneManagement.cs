// Stand-in for the UnityEngine.SceneManagement and UnityEngine.UI namespaces: the code only imports them (`using`)
// and calls nothing in them (one scene; NGUI draws the UI), so each holds one internal type that makes it exist.
namespace UnityEngine.SceneManagement
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.UI
{
	internal static class NamespaceMarker
	{
	}
}
