// Stand-in for Unity's Input: the mouse (button 0), whose state the host sets, and OnMouseDown on a press. Written
// from the game's callers.
namespace UnityEngine {

	public static class Input {
		static bool down;
		static int downFrame = -1, upFrame = -1;

		public static Vector3 mousePosition { get; private set; }

		// The frame count restarts with EngineLoop.Reset, so the edges are forgotten then.
		static Input() { EngineLoop.onQuit += () => { down = false; downFrame = upFrame = -1; }; }

		/// <summary>For the host: moves the mouse and presses or releases button 0. The press or release shows in
		/// GetMouseButtonDown/Up during the next frame only.</summary>
		public static void SetMouse(Vector3 position, bool isDown) {
			mousePosition = position;
			if (isDown == down) return;
			down = isDown;
			if (isDown) downFrame = Time.frameCount + 1; else upFrame = Time.frameCount + 1;
			if (!isDown) return;
			var camera = Camera.main;
			if (camera == null) return;
			// A press sends OnMouseDown to the scripts of the collider under the mouse.
			RaycastHit2D hit = Physics2D.Raycast(camera.ScreenToWorldPoint(position), Vector2.zero);
			if (hit) hit.collider.SendMessage("OnMouseDown");
		}

		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Time.frameCount; }
	}
}
