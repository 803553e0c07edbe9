/*
 * Pans the camera with a left-button drag. Each frame, the camera moves by the difference between
 * the world point saved at the press and the cursor's current world point, so the grabbed point
 * stays under the cursor.
 */
using UnityEngine;

namespace Telbevex.CameraUtilities
{
    public class DragCamera2D : MonoBehaviour
    {
        private Vector2 lastPos;
        private bool drag;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                drag = true;
                lastPos = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            }
            if (drag)
            {
                Vector2 currentPos = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
                GetComponent<Camera>().transform.position += (Vector3)(lastPos - currentPos);
            }
            if (Input.GetMouseButtonUp(0))
            {
                drag = false;
            }
        }

        /// <summary>
        /// Re-reads the saved point from the cursor, so a drag continues without a jump after the
        /// camera has been moved elsewhere.
        /// </summary>
        public void reset()
        {
            lastPos = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
        }
    }
}
