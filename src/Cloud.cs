using System;
using UnityEngine;

/// <summary>
/// A cloud of a CloudRow. Pressing its button (on the same object) while it is enabled raises onCloudPress; it can
/// show a win and, once a level is completed, whether it was the one pressed.
/// </summary>
public class Cloud : MonoBehaviour {
	public Action<Cloud> onCloudPress;
	public tk2dTextMesh winText;
	public GameObject selectedMark;
	tk2dUIItem button;
	bool pressed;

	void Awake() {
		button = GetComponent<tk2dUIItem>();
		button.OnClick += Press;
	}

	void Press() {
		pressed = true;
		if (onCloudPress != null) {
			onCloudPress(this);
		}
	}

	public void Enable() {
		button.enabled = true;
	}

	public void Disable() {
		button.enabled = false;
	}

	public void Display(int win) {
		winText.text = win.ToString();
		winText.gameObject.SetActive(true);
	}

	public void ShowSelected(bool isEnabled) {
		selectedMark.SetActive(isEnabled && pressed);
	}
}
