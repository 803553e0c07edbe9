// The game's text-label interface. The game casts tk2d's text mesh to it, so it lives beside the stand-in that
// implements it (tk2dTextMesh; TextMeshPro too, for labels looked up with GetComponent(typeof(ITextComponent))).
using UnityEngine;

public interface ITextComponent {
	string text { get; set; }
	Transform transform { get; }
	GameObject gameObject { get; }
}
