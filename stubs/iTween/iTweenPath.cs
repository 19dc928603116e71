// Stands in for iTween's iTweenPath component: a named list of points set up in the editor.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;

    public List<Vector3> nodes = new List<Vector3>();
}
