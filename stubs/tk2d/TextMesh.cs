// Stand-in for 2D Toolkit's text mesh: only what the game calls, written from its callers. State only.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour, ITextComponent {
	public string text { get; set; } = "";
	public Color color { get; set; } = Color.white;
	public Color color2 { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
}
