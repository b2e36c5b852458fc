// Stand-in for the Unity engine: UnityEngine.FilterMode.
namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
}
