/*
 * Orbits the first camera around the world origin while the left button drags over this object.
 * Horizontal mouse motion turns the camera about the world up axis. Vertical motion tilts it about
 * the camera's right axis, but the tilt is first tried on a helper object that copies the camera's
 * rotation, and it reaches the camera only if the helper's angles stay in range. The script claims
 * the `RotateScene` drag module while dragging and releases it on mouse up.
 */
using UnityEngine;

public class CameraRotateScript : MonoBehaviour {
	
	private float xdir;
	private float ydir;
	private int rotationSpeed = 8;
	private GameObject go;

	private void Start() {
		// An empty `GameObject` used only as a scratch rotation for testing tilts.
		go = new GameObject();
	}
	
	private void Update() {

	}

	private void OnMouseDrag() {
        if (Mouse.disable || MouseDragUtil.filterMouseDrag(MouseDragUtil.MouseDragModule.RotateScene))
        {
            return;
        }

		if(Input.GetMouseButton(Configuration.LEFT_MOUSE_BUTTON)) {
            GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.RotateScene);
			////////////////////////
			// HORIZONTAL MOVE
			xdir = Input.GetAxis("Mouse Y");
			ydir = Input.GetAxis("Mouse X");

			// Rotate in Horizontal Axis based on X Mouse Axis
			Camera.allCameras[0].transform.RotateAround(Vector3.zero, Vector3.up, ydir*rotationSpeed);

			/////////////////////////
			// VERTICAL MOVE
			go.transform.localRotation = Camera.allCameras[0].transform.localRotation;
			go.transform.RotateAround(Vector3.zero, Camera.allCameras[0].transform.right, -xdir*rotationSpeed);

			// The tilt is applied only when z rounds to 0 and x is strictly between 5 and 100
			// degrees. For example, x=30 tilts the camera, while x=4 is refused.
			if(Mathf.RoundToInt(go.transform.localRotation.eulerAngles.z) == 0) {
				if(go.transform.localRotation.eulerAngles.x > 5) {
					if(go.transform.localRotation.eulerAngles.x < 100) {
						Camera.allCameras[0].transform.RotateAround(Vector3.zero, Camera.allCameras[0].transform.right, -xdir*rotationSpeed);
					}
				}
			}

			// Turns the helper back by the same amount. It is re-copied from the camera on the
			// next drag frame anyway.
			go.transform.RotateAround(Vector3.zero, Camera.allCameras[0].transform.right, xdir*rotationSpeed);
		}
	}

    private void OnMouseUp()
    {
        // Frees the drag module only if this script currently owns it.
        if(GlobalAbstraction.instance.getMouseDragModule().Equals(MouseDragUtil.MouseDragModule.RotateScene))
        {
            GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.None);
        }
    }
}
