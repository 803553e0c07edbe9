/*
 * Edge joins two sprite points and finds the closest point on its segment to a given position.
 * EdgeDivider pairs a position with an edge.
 */
using System;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{
    public class EdgeDivider
	{
		public Edge edge;
		public Vector2 position;

        public EdgeDivider()
        {

        }
		public EdgeDivider (Vector2 position, Edge edge)
		{
			this.position = position;
			this.edge = edge;
		}
	}

    [Serializable]
	public class Edge
	{
		public SpritePoint point1;
		public SpritePoint point2;
		public Edge (SpritePoint p1, SpritePoint p2)
		{
			point1 = p1;
			point2 = p2;
		}

		public Vector2 GetClosest(Vector2 point) {
			//line end points A and B, and a third point P.
			Vector2 AP = point - point1.spritePosition;
			Vector2 AB = point2.spritePosition - point1.spritePosition;
			float ABAB = AB.x * AB.x + AB.y * AB.y;
			float APAB = AP.x * AB.x + AP.y * AB.y;
            // Clamping the projection to 0..1 keeps the result on the segment. For A (0,0), B
            // (2,0) and P (3,1), t is 1.5, clamped to 1, giving (2,0).
            var t = Mathf.Clamp01(APAB / ABAB);
			Vector2 closest = point1.spritePosition + t * AB;
			return closest;
		}

		public bool ContainsPoint(SpritePoint p)
		{
			// Compares references, so a different point object at the same position does not
			// match.
			return ((object)p == (object)point1 || (object)p == (object)point2);
		}
	}
}
