/*
 * Zooms the attached camera by changing its field of view, from the scroll wheel and from the
 * plus/minus keys, and clamps the result to 1–150 degrees. It does nothing while Mouse.disable is
 * set.
 */
using UnityEngine;

public class ScrollWheelZoomScript : MonoBehaviour
{
    public float zoomfactor = 15f;
    private float zDir;
    private float zoomstep = 0.2f;

    void Start() {
    }

    void Update() {
        if (Mouse.disable) return;
        zDir = Input.GetAxis("Mouse ScrollWheel");
        if (zDir != 0) {
            // A positive scroll delta widens the view. A delta of 0.1 with zoomfactor 15 adds 1.5
            // degrees.
            GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView + zDir * zoomfactor;
        }

        if (Input.GetKey(KeyCode.Period) || Input.GetKey(KeyCode.KeypadPlus)) {
            // Applied on every frame the key is held: 0.2 * 15 / 4 = 0.75 degrees narrower per
            // frame, so the rate depends on frame rate.
            GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView + -(zoomstep * zoomfactor / 4);
        }

        if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Minus)) {
            GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView + (zoomstep * zoomfactor / 4);
        }

        // The clamp runs after all inputs, so one frame's combined change can't leave the 1–150
        // range.
        if (GetComponent<Camera>().fieldOfView < 1) {
            GetComponent<Camera>().fieldOfView = 1;
        }
        else if (GetComponent<Camera>().fieldOfView > 150) {
            GetComponent<Camera>().fieldOfView = 150;
        }
    }
}
