// Stand-in for iTween's iTweenPath component: a named list of world-space nodes, found by name while enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() { paths[pathName.ToLowerInvariant()] = this; }
	void OnDisable() { if (paths.TryGetValue(pathName.ToLowerInvariant(), out var p) && p == this) paths.Remove(pathName.ToLowerInvariant()); }

	/// <summary>The nodes of the enabled path of that name (case ignored), or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p;
		if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out p) && p != null) return p.nodes.ToArray();
		Debug.LogWarning("iTweenPath: no enabled path named " + requestedName);
		return null;
	}
}
