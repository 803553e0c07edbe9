// Stand-in for the Sprite Deformer plug-in's material registry: only what src/ calls, written from its callers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools {
	/// <summary>The materials the deformers render with, each made from a reference material.</summary>
	public static class BaseOfMaterials {
		// made material -> its reference material
		static readonly Dictionary<Material, Material> made = new Dictionary<Material, Material>();

		internal static Material Create(Material reference) {
			var m = new Material(reference);
			made[m] = reference;
			return m;
		}

		public static List<Material> GetAllMaterialsByReferenceMaterial(Material reference) {
			return made.Where(p => p.Value == reference && p.Key != null).Select(p => p.Key).ToList();
		}
	}
}
