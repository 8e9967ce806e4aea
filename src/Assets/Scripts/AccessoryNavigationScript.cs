/*
 * Lets the user move, raise, turn, select and delete a placed accessory while the app is in sketch
 * mode. A mouse press over the object arms `runAction` and claims the shared drag module. From
 * then on, `Update` polls four `Mouse` helpers each frame: a held left button drags the accessory
 * across the snapped XZ grid, a held right button moves it vertically, a short left click toggles
 * selection, and a short right click selects it and adds a quarter turn. The selected accessory is
 * tracked by name in `GlobalAbstraction`. Releasing either button disarms the script and frees the
 * drag module.
 */
using UnityEngine;

public class AccessoryNavigationScript : MonoBehaviour {

	private Vector3 currentPosition;
	private Vector3 diff;
	private Vector3 newPosition; 
	private Mouse leftMouse;
	/// <summary>
	/// Clicks and drags use separate `Mouse` instances because each instance records its own press
	/// time inside `isClick` or `isDrag`.
	/// </summary>
	private Mouse leftMouseClick;
	private Mouse rightMouse;
	private Mouse rightMouseClick;

	private bool isLeftDragging = false;
	private bool isRightDragging = false;
	private Vector3 lastRightDragPosition;
	private Vector3 lastLeftDragPosition; 
	private Vector3 currentRightDragPosition;
	private Vector3 currentLeftDragPosition; 
	/// <summary>
	/// Taken from the material once in `Start`, so deselecting always fades back to the colour the
	/// accessory had at startup.
	/// </summary>
	private Color defaultColor;
    /// <summary>
    /// Becomes true only when a button goes down while the cursor is over this accessory. This
    /// keeps every other accessory instance from reacting to the same press.
    /// </summary>
    private bool runAction;
    private bool showTooltipBox = false;
	
	private void Start() {
		// With a 0.2 s threshold, a press released within 0.2 s counts as a click, and a button
		// held longer than 0.2 s counts as a drag.
		leftMouse = new Mouse(Configuration.LEFT_MOUSE_BUTTON, 0.2f);
		leftMouseClick = new Mouse(Configuration.LEFT_MOUSE_BUTTON, 0.2f);
		rightMouse = new Mouse(Configuration.RIGHT_MOUSE_BUTTON, 0.2f);
		rightMouseClick = new Mouse(Configuration.RIGHT_MOUSE_BUTTON, 0.2f);
		defaultColor = transform.gameObject.GetComponent<Renderer>().material.color;
	}
	
	private void Update() {
		if (!GlobalAbstraction.instance.isSketchMode()) {
			return;
		}

        // This runs before the `runAction` check, so a selected accessory can be deleted from the
        // keyboard without a new mouse press on it. Only the instance whose name matches the
        // selection removes itself.
        if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace)) {
			if (GlobalAbstraction.instance.hasSelectedAccessory() && GlobalAbstraction.instance.isAccessorySelected(transform.gameObject.name)) {
				GlobalAbstraction.instance.removeSelectedAccessory();
			    UnityEngine.Object.Destroy(transform.gameObject);
                ListOfMaterials.updateGUIContent();
			}
		}

        if (!runAction)
        {
            return;
        }
        
        if(Mouse.disable || MouseDragUtil.filterMouseDrag(MouseDragUtil.MouseDragModule.Accessories))
        {
            return;
        }

        // Avoids unnecessary selecting/resetting of selected materials across many accessory
        // instances (if a mouse button is up, then delegate it to all instances)
        if (Input.GetMouseButtonUp(Configuration.RIGHT_MOUSE_BUTTON) || Input.GetMouseButtonUp(Configuration.LEFT_MOUSE_BUTTON))
        {
            // The release frame does not return here, so the click checks below still see
            // `GetMouseButtonUp` on this frame. That is how a short click is detected.
            this.isLeftDragging = false;
            this.isRightDragging = false;
            GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.None);
            runAction = false;
        }

        // If both buttons are held past the delay, neither drag runs.
        if(leftMouse.isDrag() && rightMouse.isDrag()) {
			return;
		}

		if(leftMouse.isDrag()) {
            GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.Accessories);
			// Dragging selects this accessory but never unselects it, because `selectAccessory` is
			// called with false.
			selectAccessory(false);
			leftDrag();
        } else if(rightMouse.isDrag()) {
            GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.Accessories);
            selectAccessory(false);
			rightDrag();
		} else if(leftMouseClick.isClick()) {
			// Passing true makes a second left click on the selected accessory clear the
			// selection.
			selectAccessory(true);
		} else if(rightMouseClick.isClick()) {
			selectAccessory(false);
			rotate();
		} else {
			return;
		}
		
	}

    private void OnMouseOver()
    {
        if(!GlobalAbstraction.instance.isSketchMode()) {
			return;
		}

        if(Input.GetMouseButtonDown(Configuration.RIGHT_MOUSE_BUTTON) || Input.GetMouseButtonDown(Configuration.LEFT_MOUSE_BUTTON))
        {
            runAction = true;
            GlobalAbstraction.instance.setMouseDragModule(MouseDragUtil.MouseDragModule.Accessories);
        }

        // Show help box
        showTooltipBox = true;
    }

    private void OnMouseExit()
    {
        showTooltipBox = false;
    }

    public void rightDrag() {
	
		// The first call only records the start point. Each later call asks `findSnappedYPosition`
		// for a target, using the last position and a point 10 units above it, then moves by the
		// difference. For example, last y=3 and snapped y=4 gives diff 1, so the object rises by
		// 1.
		if(!isRightDragging) {
			isRightDragging = true;
			lastRightDragPosition = transform.position;
		} else {
			
			// Find Y coordinate
			Vector3 oldPos = lastRightDragPosition;
			Vector3 newPos = new Vector3(oldPos.x, oldPos.y+10, oldPos.z);
			currentRightDragPosition = findStartingPointY(oldPos, newPos);
			
			// Clamp
			if(currentRightDragPosition.y < 1) {
				// A snapped height below 1 becomes 0.2. For example, a result at y=0.6 puts the
				// accessory at 0.2.
				currentRightDragPosition = new Vector3(currentRightDragPosition.x, 0.2f, currentRightDragPosition.z);	
			}

			Vector3 diff = currentRightDragPosition-lastRightDragPosition;
			Vector3 newPosition = transform.position + diff;
			transform.position = newPosition;
			// Stored so the next frame measures from where the object now sits.
			lastRightDragPosition = newPosition;
			
			// show text feedback
			RenderCoordinateTextBox.renderHeightOfAccessory(newPosition);
		}
	}
	
	public void leftDrag() {
	
		if(!isLeftDragging) {
			isLeftDragging = true;
			// Anchors on the snapped point under the cursor rather than on the object's position,
			// so the accessory keeps its offset from where it was grabbed. It moves in whole snap
			// steps: snapped points (2,0,3) then (3,0,3) shift it by +1 in x.
			lastLeftDragPosition = findStartingPoint();
		} else {
			currentLeftDragPosition = findStartingPoint();
			diff = currentLeftDragPosition-lastLeftDragPosition;
			newPosition = transform.position + diff;
			transform.position = newPosition;
			lastLeftDragPosition = currentLeftDragPosition;
			
			// show text feedback
			RenderCoordinateTextBox.renderHeightOfAccessory(newPosition);
		}
	}
	
	public Vector3 findStartingPointY(Vector3 oldPos, Vector3 newPos) {
		return GraphicUtils.findSnappedYPosition(oldPos, newPos);
	}

	public Vector3 findStartingPoint() {
		return GraphicUtils.snap3DWithin10x10(GraphicUtils.findXZMousePositionOnSceneThroughAllObjects(Input.mousePosition));
	}

	public void rotate() {
		// Each right click adds 90 degrees about Y over 0.5 s, on top of any rotation still
		// running.
		iTween.RotateAdd(transform.gameObject, new Vector3(0, 90, 0), 0.5f);
	}
	
	/// <summary>
	/// There are three cases. With nothing selected, this accessory becomes selected. If this
	/// accessory is already selected, it is unselected only when `unselect` is true. If another
	/// accessory is selected, that one is restored and this one takes over the selection.
	/// </summary>
	public void selectAccessory(bool unselect) {	
		if(!GlobalAbstraction.instance.hasSelectedAccessory() ) {		
			GlobalAbstraction.instance.setSelectedAccessory(transform.gameObject.name);
			setSelectionColorOnAccessory();
		} else if(GlobalAbstraction.instance.isAccessorySelected(transform.gameObject.name)){
			if(unselect) {
				setDefaultColorOnAccessory();
				GlobalAbstraction.instance.unselectAccessory();
			} else {
				// do nothing
			}
		} else {
			// `SendMessage` lets the previously selected object fade to its own stored
			// `defaultColor`, not to this one's.
			GlobalAbstraction.instance.getSelectedAccessoryAsGameObject().SendMessage("setDefaultColorOnAccessory");
			GlobalAbstraction.instance.setSelectedAccessory(transform.gameObject.name);
			setSelectionColorOnAccessory();
		}
	}
	
	public void setDefaultColorOnAccessory() {
		iTween.ColorTo(transform.gameObject, defaultColor, 0.2f);
	}
	
	public void setSelectionColorOnAccessory() {
		iTween.ColorTo(transform.gameObject, Configuration.SELECTION_COLOR, 0.2f);
	}

    private void OnGUI()
    {
        // `GUI.enabled` follows the hover flag, so GUI drawn after this in the same pass is
        // disabled whenever the tooltip is hidden.
        GUI.enabled = showTooltipBox;

        if (showTooltipBox)
        {
            RenderTooltipBox.renderTextBox(Input.mousePosition, Configuration.ACCESSORIES_TOOLTIP);
        }
    }
}
