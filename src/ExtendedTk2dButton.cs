/*
 * Extends a tk2d UI item so callers can switch it on or off. It can also swap the child sprite
 * between two named frames and grey out the label when disabled.
 */
using UnityEngine;

public class ExtendedTk2dButton : tk2dUIItem  {

	public string disabledSpriteName;
	public string enabledSpriteName;

	/// <summary>
	/// The enabled flag is set first because the label colour check below reads it. The two sprite
	/// names are looked up by name in the sprite's own collection.
	/// </summary>
	public void setEnabled(bool isEnabled, bool changeSprite) {
		if(isEnabled)
			enabled = true;
		else
			enabled = false;

		// Only the first tk2dSprite found on this object or its children is changed. If there is
		// none, the label colour is left unchanged as well.
		tk2dSprite buttonSprite = GetComponentInChildren<tk2dSprite>();
		if(buttonSprite) {
			if(changeSprite) {
				if(isEnabled) {
					buttonSprite.SetSprite(buttonSprite.GetSpriteIdByName(enabledSpriteName));
				}
				else {
					buttonSprite.SetSprite(buttonSprite.GetSpriteIdByName(disabledSpriteName));
				}
			}

			// The label is searched for beneath the sprite, not beneath the button.
			tk2dTextMesh buttonText = buttonSprite.GetComponentInChildren<tk2dTextMesh>();
			if(buttonText) {
				if(enabled)
					buttonText.color = Color.white;
				else
					buttonText.color = Color.grey;
			}
		}

	}
}
