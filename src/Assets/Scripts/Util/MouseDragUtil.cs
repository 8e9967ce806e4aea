using UnityEngine;

public class MouseDragUtil {

	public enum MouseDragModule {
		None, Accessories,RotateScene,TranslateScene
	}

	// returns true if the drag is currently held by another module
	public static bool filterMouseDrag(MouseDragModule requester) {
		MouseDragModule currentMouseDragModule = GlobalAbstraction.instance.getMouseDragModule();

		if (currentMouseDragModule.Equals(MouseDragModule.None)) {
			return false;
		}
		if (requester.Equals(currentMouseDragModule)) {
			return false;
		}

		return true;
	}

}
