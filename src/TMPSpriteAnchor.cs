/*
 * Each frame, including in the editor, places this object left of a TextMesh Pro object's first
 * line. It moves half the line length left of the text's local position, then applies the two
 * offsets.
 */
using UnityEngine;
using TMPro;

[ExecuteInEditMode]
public class TMPSpriteAnchor : MonoBehaviour {

	public TMPro.TextMeshPro tmpObject;

	public float yOffSet;
	public float xOffSet = -100;

	void PositionSprite()
	{
		if (tmpObject != null) {
			TMP_TextInfo textInfo = tmpObject.GetTextInfo (tmpObject.text);

			// With a 300-wide first line, the anchor moves 150 left before xOffSet is added.
			float halfTextWidth = textInfo.lineInfo [0].lineLength / 2.0f;

			Vector3 newLocalPosition = tmpObject.transform.localPosition;
			
			newLocalPosition.x += -halfTextWidth + xOffSet;
			newLocalPosition.y += yOffSet;

			// The text's local position is reused, so the result lines up only when both objects
			// share a parent.
			transform.localPosition = newLocalPosition;
		}
	}


	// Update is called once per frame
	void Update () {
		
		PositionSprite ();


	}
}
