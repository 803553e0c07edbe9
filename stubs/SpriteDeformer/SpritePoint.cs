// Stand-in for the Sprite Deformer plug-in's point: only what src/ calls, written from its callers.
using System;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools {
	/// <summary>A point of a deformed sprite: its rest position and its offset, both in sprite space (0..1).</summary>
	[Serializable]
	public class SpritePoint {
		public string name;
		public Vector2 spritePosition;
		public Vector2 offset2d;
		public Color color = Color.white;

		SpritePoint() { }
		public SpritePoint(float x, float y) {
			spritePosition = new Vector2(x, y);
		}
	}
}
