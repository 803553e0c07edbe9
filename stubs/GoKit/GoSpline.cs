// Stand-in for the GoKit tween library: only what the game calls, written from its callers.
// Paths: a smooth curve through the nodes, walked at even speed.
using System.Collections.Generic;
using UnityEngine;

public class GoSpline {
	const int StepsPerSegment = 20;
	readonly List<Vector3> nodes;
	readonly List<Vector3> points = new List<Vector3>();
	readonly List<float> lengths = new List<float>();

	public float pathLength { get; private set; }

	public GoSpline(List<Vector3> nodes) { this.nodes = new List<Vector3>(nodes); }

	/// <summary>Samples a Catmull-Rom curve through every node and measures it.</summary>
	public void buildPath() {
		points.Clear(); lengths.Clear();
		int n = nodes.Count;
		points.Add(nodes[0]);
		for (int i = 0; i < n - 1; i++) {
			Vector3 p0 = nodes[i > 0 ? i - 1 : i], p1 = nodes[i], p2 = nodes[i + 1], p3 = nodes[i + 2 < n ? i + 2 : i + 1];
			for (int s = 1; s <= StepsPerSegment; s++) {
				float t = s / (float)StepsPerSegment, t2 = t * t, t3 = t2 * t;
				points.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
			}
		}
		pathLength = 0;
		lengths.Add(0);
		for (int i = 1; i < points.Count; i++) {
			pathLength += Vector3.Distance(points[i - 1], points[i]);
			lengths.Add(pathLength);
		}
	}

	/// <summary>The point at the given share (0 to 1, may overshoot) of the path's length.</summary>
	internal Vector3 getPointOnPath(float t) {
		if (points.Count == 0) buildPath();
		if (points.Count == 1 || pathLength <= 0) return points[0];
		float d = t * pathLength;
		int i = 1;
		while (i < points.Count - 1 && lengths[i] < d) i++;
		float span = lengths[i] - lengths[i - 1];
		return points[i - 1] + (points[i] - points[i - 1]) * (span > 0 ? (d - lengths[i - 1]) / span : 1f);
	}
}

/// <summary>A path drawn in the scene: its nodes.</summary>
public class GoDummyPath : MonoBehaviour {
	public List<Vector3> nodes = new List<Vector3>();
}
