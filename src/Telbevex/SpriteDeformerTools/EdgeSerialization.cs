/*
 * Holds an edge as two integer point indices, which serialize without object references.
 */
using System;

namespace Telbevex.SpriteDeformerTools
{
    [Serializable]
	public class EdgeSerialization
	{
		public int point1Index;
		public int point2index;
		public EdgeSerialization(int p1, int p2)
		{
			point1Index = p1;
			point2index = p2;
		}
	}
}
