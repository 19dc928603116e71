// Stands in for GoKit's GoSpline: a path through nodes, as a Catmull-Rom curve (the first and
// last nodes only shape the ends) or as straight lines, walked at even speed.
using System;
using UnityEngine;

public class GoSpline
{
    private const int SamplesPerSegment = 16;

    private readonly Vector3[] _nodes;
    private readonly bool _curved;
    private readonly float[] _distances;

    /// <summary>A curve needs 4 nodes or more; fewer are joined by straight lines.</summary>
    public GoSpline(Vector3[] nodes, bool useStraightLines = false)
    {
        _nodes = nodes;
        _curved = !useStraightLines && nodes.Length >= 4;

        // The length walked up to each sample, to turn a share of the length into a place.
        _distances = new float[Math.Max(1, segmentCount) * SamplesPerSegment + 1];
        Vector3 previous = pointAt(0f);
        for (int i = 1; i < _distances.Length; i++)
        {
            Vector3 point = pointAt((float)i / (_distances.Length - 1));
            _distances[i] = _distances[i - 1] + Vector3.Distance(previous, point);
            previous = point;
        }
    }

    private int segmentCount
    {
        get { return _curved ? _nodes.Length - 3 : _nodes.Length - 1; }
    }

    /// <summary>The point at the given share (0 to 1) of the path's length.</summary>
    internal Vector3 getPointOnPath(float t)
    {
        t = Mathf.Clamp01(t);
        float total = _distances[_distances.Length - 1];
        if (total <= 0f) return pointAt(t);

        float distance = t * total;
        int i = 1;
        while (i < _distances.Length - 1 && _distances[i] < distance) i++;
        float span = _distances[i] - _distances[i - 1];
        float share = span > 0f ? (distance - _distances[i - 1]) / span : 0f;
        return pointAt((i - 1 + share) / (_distances.Length - 1));
    }

    /// <summary>The point at the given share of the path's parameter, each segment an equal share.</summary>
    private Vector3 pointAt(float u)
    {
        if (_nodes.Length == 0) return Vector3.zero;
        if (_nodes.Length == 1) return _nodes[0];

        float s = Mathf.Clamp01(u) * segmentCount;
        int k = Math.Min((int)s, segmentCount - 1);
        float l = s - k;

        if (!_curved) return Vector3.LerpUnclamped(_nodes[k], _nodes[k + 1], l);

        Vector3 p0 = _nodes[k], p1 = _nodes[k + 1], p2 = _nodes[k + 2], p3 = _nodes[k + 3];
        return 0.5f * (2f * p1 + (p2 - p0) * l + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (l * l) + (3f * p1 - p0 - 3f * p2 + p3) * (l * l * l));
    }
}
