/*
 * Lets the user drag a UI container with either the left or the right mouse button. On press it
 * records the mouse position. While the button is held, the container sits at the position saved
 * at the last release plus the mouse offset. On release, the current position becomes the base for
 * the next drag.
 */
using UnityEngine;
using UUU.UI;

public class UUUDemo : MonoBehaviour {

	public RectTransform UIWidgetsContainer;

	private bool isDragging;
	private Vector3 mouseDownPosition, widgetsLocalPosition, widgetsLocalPositionOnDown;

	// Use this for initialization
	void Start () {
		widgetsLocalPosition = UIWidgetsContainer.anchoredPosition;
		widgetsLocalPositionOnDown = widgetsLocalPosition;
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
			isDragging = true;
			mouseDownPosition = Input.mousePosition;
        }

		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
		{
			isDragging = false;
			widgetsLocalPositionOnDown = UIWidgetsContainer.anchoredPosition;
		}

		if (isDragging)
        {
			// For example, a base x of 100, a press at x 400 and the mouse now at 430 give an
			// anchored x of 130.
			widgetsLocalPosition.x = widgetsLocalPositionOnDown.x + (Input.mousePosition.x - mouseDownPosition.x);
			widgetsLocalPosition.y = widgetsLocalPositionOnDown.y + (Input.mousePosition.y - mouseDownPosition.y);
			UIWidgetsContainer.anchoredPosition = widgetsLocalPosition;
        }
	}
}
