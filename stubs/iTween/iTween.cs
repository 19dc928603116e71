// Stands in for iTween's path placement (iTween.PutOnPath): only what the game calls.
using UnityEngine;

public static class iTween
{
    /// <summary>
    /// Puts the object at percent (0 to 1) along a smooth curve through the path's points. Each
    /// stretch between two points takes the same share of percent.
    /// </summary>
    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        if (target)
        {
            PutOnPath(target.transform, path, percent);
        }
    }

    public static void PutOnPath(Transform target, Vector3[] path, float percent)
    {
        if (target && path != null && path.Length > 0)
        {
            target.position = PointOnPath(path, percent);
        }
    }

    /// <summary>
    /// Catmull-Rom through the points, the first and last point doubled as their own
    /// neighbours.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 1)
        {
            return path[0];
        }

        int segments = path.Length - 1;
        float scaled = Mathf.Clamp01(percent) * segments;
        int i = Mathf.Min(Mathf.FloorToInt(scaled), segments - 1);
        float t = scaled - i;

        Vector3 p0 = path[Mathf.Max(i - 1, 0)];
        Vector3 p1 = path[i];
        Vector3 p2 = path[i + 1];
        Vector3 p3 = path[Mathf.Min(i + 2, segments)];

        return 0.5f * ((2f * p1)
            + (-p0 + p2) * t
            + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
            + (-p0 + 3f * p1 - 3f * p2 + p3) * (t * t * t));
    }
}
