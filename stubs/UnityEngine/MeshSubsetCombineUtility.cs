// Stand-in for UnityEngine.MeshSubsetCombineUtility (Unity engine core): imported with `using static` by two game files and never used.
namespace UnityEngine
{
	public static class MeshSubsetCombineUtility { }
}
