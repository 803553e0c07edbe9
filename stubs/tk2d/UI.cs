// Stand-in for 2D Toolkit's UI items (button, toggle, progress bar, click sound): only what the game calls,
// written from its callers. There is no input: the host presses items through Press/Release/Tap.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	bool isDown, isPressed;

	/// <summary>A disabled or inactive item ignores the press.</summary>
	public void Press() {
		if (!isActiveAndEnabled) return;
		isDown = isPressed = true;
		if (OnDown != null) OnDown();
	}

	/// <summary>Ends a press: OnUp, then OnClick unless Exit cancelled the press or the item is now disabled or inactive.</summary>
	public void Release() {
		if (!isDown) return;
		bool click = isPressed;
		isDown = isPressed = false;
		if (OnUp != null) OnUp();
		if (click && isActiveAndEnabled && OnClick != null) OnClick();
	}

	/// <summary>Cancels the current press, so its release gives no OnClick.</summary>
	public void Exit() { isPressed = false; }

	public void Tap() {
		Press();
		Release();
	}
}

/// <summary>Flips IsOn each time its item (uiItem, or the one on the same object) is clicked.</summary>
public class tk2dUIToggleButton : MonoBehaviour {
	public tk2dUIItem uiItem;
	public bool IsOn { get; set; }
	public event Action<tk2dUIToggleButton> OnToggle;
	tk2dUIItem listened;

	void OnEnable() {
		listened = uiItem != null ? uiItem : GetComponent<tk2dUIItem>();
		if (listened != null) listened.OnClick += Toggle;
	}

	void OnDisable() {
		if (listened != null) listened.OnClick -= Toggle;
	}

	void Toggle() {
		IsOn = !IsOn;
		if (OnToggle != null) OnToggle(this);
	}
}

public class tk2dUIProgressBar : MonoBehaviour {
	float value;
	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

public class tk2dUISoundItem : MonoBehaviour {
}
