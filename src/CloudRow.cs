using UnityEngine;
using System;

/// <summary>
/// Class for a row of clouds that have a distinct selection state (in which case no other cloud in the row can be selected)
/// </summary>
public class CloudRow : MonoBehaviour {

	private Cloud[] clouds; // list of clouds in hierarchy
	public Action<CloudRow> onCloudSelect; // called when a new cloud from this row is selected
	private Cloud selectedCloud; // keep track of the currently selected cloud

	// Use this for initialization
	void Awake () {

		// Get all clouds attached as a sub-child
		clouds = GetComponentsInChildren<Cloud> ();

		// Register all clouds to trigger the onCloudSelect action when a cloud is selected/pressed
		foreach (Cloud cloud in clouds) {
			// Clouds are collected once in Awake, so clouds added to the hierarchy later are never
			// wired up or toggled.
			cloud.onCloudPress += OnCloudPressed;
		}
	}

	// When a cloud is pressed, disable all clouds in the row
	private void OnCloudPressed(Cloud pressedCloud) {
		foreach (Cloud cloud in clouds) {
			if( cloud != pressedCloud )
				cloud.Disable();
		}
		// The pressed cloud is disabled too, locking the whole row after one pick.
		pressedCloud.Disable ();

		// Store selected cloud and notify row controller
		selectedCloud = pressedCloud;
		// Invoked without a null check, so a press throws if no controller has subscribed;
		// subscribers read the choice through GetSelectedCloud, which is why selectedCloud is set
		// first.
		onCloudSelect (this);

	}

	// Call win display method on the currently selected cloud
	public void Display(int win) {
		// Throws if no cloud has been pressed yet, since selectedCloud stays null until the first
		// press.
		selectedCloud.Display (win);
	}

	// Enable all clouds in the row
	public void Enable() {
		foreach (Cloud cloud in clouds) {
			cloud.Enable();
		}
	}

	// Disable all clouds in the row
	public void Disable() {
		foreach (Cloud cloud in clouds) {
			cloud.Disable();
		}
	}

	// Return currently selected cloud
	public Cloud GetSelectedCloud() {
		return selectedCloud;
	}

	// Getters for returning array of clouds
	public Cloud[] getAllClouds() {
		return clouds;
	}

	// when a level has been completed, show cloud[pressed]
	public void ShowSelected(bool isEnabled) {
		foreach (Cloud cr in clouds) {
				cr.ShowSelected (isEnabled);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
