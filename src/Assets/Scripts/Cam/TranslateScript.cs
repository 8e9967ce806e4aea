/*
 * Pans the object in its own XY plane while the right mouse button is held. While dragging it
 * claims the shared drag module in GlobalAbstraction, and it releases that claim after the button
 * is let go.
 */
using UnityEngine;

public class TranslateScript : MonoBehaviour
{
    private float speed = 2;
    private float xdir;
    private float ydir;

    void Start() {
    }

    void Update() {
        if (Mouse.disable) return;
        // The frame is skipped whenever filterMouseDrag returns true for the TranslateScene
        // module.
        if (MouseDragUtil.filterMouseDrag(MouseDragUtil.MouseDragModule.TranslateScene)) return;
        if (Input.GetMouseButton(Configuration.RIGHT_MOUSE_BUTTON)) {
            GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.TranslateScene);
            xdir = Input.GetAxis("Mouse Y");
            ydir = Input.GetAxis("Mouse X");
            // Both axes are negated, so the object moves opposite to the mouse, at 2 units per
            // unit of axis input.
            transform.Translate(-ydir * speed, -xdir * speed, 0, Space.Self);
        }
        else {
            // The claim is cleared only if this script holds it, so a drag owned by another module
            // is left alone.
            if (GlobalAbstraction.instance.getMouseDragModule().Equals(MouseDragUtil.MouseDragModule.TranslateScene)) {
                GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.None);
            }
        }
    }
}
