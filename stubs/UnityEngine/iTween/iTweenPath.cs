// Stands in for iTweenPath (iTween's visual path editor, global namespace): a named list of points
// that a scene object holds; GetPath finds it by name among the enabled ones.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        paths[pathName.ToLower()] = this;
    }

    void OnDisable()
    {
        paths.Remove(pathName.ToLower());
    }

    // Null when no enabled path has that name.
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        return paths.TryGetValue(requestedName.ToLower(), out path) ? path.nodes.ToArray() : null;
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] nodes = GetPath(requestedName);
        if (nodes != null)
            System.Array.Reverse(nodes);
        return nodes;
    }
}
