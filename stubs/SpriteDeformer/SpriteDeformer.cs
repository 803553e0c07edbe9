// Stand-in for the Sprite Deformer plug-in's deformer components: only what src/ calls, written from its callers
// (EXAMPLE_createSpriteDeformer, EXAMPLE_monster). No real mesh: the deformed vertices are kept in a list.
using System.Collections.Generic;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools {
	/// <summary>A sprite drawn through movable points. Sprite space is (0,0) at the bottom-left of the sprite's
	/// bounds and (1,1) at the top-right; a point is drawn at spritePosition + offset2d.</summary>
	public abstract class SpriteDeformer : MonoBehaviour {
		public Sprite sprite;
		public Material referenceMaterial;
		public List<SpritePoint> points = new List<SpritePoint>();
		public Bounds bounds;
		// Set after changing offsets or colours; the mesh is rebuilt at the end of the frame.
		public bool dirty_offset, dirty_color;
		// The material it renders with, made from referenceMaterial.
		public Material material;
		// The mesh as last built: a local-space vertex and a colour per point.
		public List<Vector3> vertices = new List<Vector3>();
		public List<Color> colors = new List<Color>();

		/// <summary>Replaces the points with the four corners of the sprite.</summary>
		public void SetRectanglePoints() {
			points.Clear();
			points.Add(new SpritePoint(0, 0));
			points.Add(new SpritePoint(1, 0));
			points.Add(new SpritePoint(1, 1));
			points.Add(new SpritePoint(0, 1));
		}

		public void AddPoint(SpritePoint point, bool updateMesh) {
			points.Add(point);
			if (updateMesh) UpdateMeshImmediate();
		}

		public Vector3 SpritePositionToLocal(Vector2 p) {
			Bounds b = sprite.bounds;
			return new Vector3(b.min.x + p.x * b.size.x, b.min.y + p.y * b.size.y, 0);
		}

		public Vector3 SpritePositionToGlobal(Vector2 p) {
			return transform.TransformPoint(SpritePositionToLocal(p));
		}

		public Vector2 GlobalPositionToSpritePosition(Vector3 p) {
			Vector3 l = transform.InverseTransformPoint(p);
			Bounds b = sprite.bounds;
			return new Vector2((l.x - b.min.x) / b.size.x, (l.y - b.min.y) / b.size.y);
		}

		public void UpdateMeshImmediate() {
			if (material == null && referenceMaterial != null) material = BaseOfMaterials.Create(referenceMaterial);
			vertices.Clear();
			colors.Clear();
			foreach (var p in points) {
				vertices.Add(SpritePositionToLocal(p.spritePosition + p.offset2d));
				colors.Add(p.color);
			}
			dirty_offset = dirty_color = false;
		}

		void Start() {
			UpdateMeshImmediate();
		}

		void LateUpdate() {
			if (dirty_offset || dirty_color) UpdateMeshImmediate();
		}
	}

	/// <summary>A deformer whose points move only from code.</summary>
	public class SpriteDeformerStatic : SpriteDeformer {
	}

	/// <summary>A deformer whose points an animation drives, except those in notAnimatedPoints.</summary>
	public class SpriteDeformerAnimation : SpriteDeformer {
		public List<SpritePoint> notAnimatedPoints = new List<SpritePoint>();
	}
}
