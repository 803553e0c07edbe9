using UnityEngine;

/// <summary>
/// Shrinks a label that is too long: when its longest line is wider than fitWidth, the object's scale drops so
/// that the line fits; a shorter text gets the starting scale back.
/// </summary>
public class ScaledText : MonoBehaviour, IScaledText {
	public float fitWidth = 200f;
	// Width of one character at the starting scale.
	public float characterWidth = 20f;

	private Vector3 startScale;

	void Awake() {
		startScale = transform.localScale;
	}

	public void ScaleText() {
		ITextComponent label = GetComponent(typeof(ITextComponent)) as ITextComponent;
		if (label == null)
			return;
		int longest = 0;
		foreach (string line in (label.text ?? "").Split('\n'))
			longest = Mathf.Max(longest, line.Length);
		float width = longest * characterWidth;
		float factor = width > fitWidth ? fitWidth / width : 1f;
		transform.localScale = new Vector3(startScale.x * factor, startScale.y * factor, startScale.z);
	}
}
