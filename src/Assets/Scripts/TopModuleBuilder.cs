/*
 * Handles the placement, driven by the user, of a single module stacked on an existing xmodule.
 * startBuildingNewModule takes the global building semaphore and seeds a box whose base lies on
 * the parent's top. show is then called again and again to snap the box's height to the pointer,
 * clamp it between the minimum and the general maximum, and draw it. stopBuildingNewModule lowers
 * the base, creates the new xmodule, registers it as the parent's top child and releases the
 * semaphore through resetState. Escape inside show cancels through the same resetState.
 */
using UnityEngine;
using System;


public class TopModuleBuilder {
	private XModule xmodule;
	private ObjectCoordinate newObjectCoordinate = null;
	private bool building = false;
	/// <summary>
	/// This holds the last snapped y that was drawn. Because it is 0 after a reset, a first snap at
	/// y 0 is skipped as well.
	/// </summary>
	private float oldYPos = 0f;

	public TopModuleBuilder(XModule xmodule) {
		this.xmodule = xmodule;
	}

	/// <summary>
	/// Returns false without changing state if the parent already has a top child or another
	/// builder holds the global semaphore.
	/// </summary>
	public bool startBuildingNewModule() {
		// only allow one xmodule for now
		if (xmodule.getConfiguration().getTopChildren().Count > 0) {
			return false;
		}
		
		if (GlobalAbstraction.instance.isBuilding()) {
			return false;
		}
		building = true;
		GlobalAbstraction.instance.takeBuildingSemaphor ();
		// getHeight is in tenths of world units, so dividing by 10 converts it back. A parent
		// whose getHeight is 25 lifts the new base by 2.5.
		Vector3 startingPoint = xmodule.getObjectCoordinate().getStartingPoint() + new Vector3(0f,xmodule.getObjectCoordinate().getHeight()/10,0f);
		// The parent's height point sits above the parent's width point, so the new base runs
		// along the parent's top edge.
		Vector3 widthPoint = xmodule.getObjectCoordinate().getHeightPoint();
		Vector3 heightPoint;

		// The initial height is the minimum module height for the chosen wizard size, with the
		// techwire value used when no flag is set.
		if (StartupWizard.toggle10x10) {
			heightPoint = widthPoint + new Vector3(0f, (Configuration.MIN_HEIGHT_OF_XMODULE_CROSSWIRE / 10f), 0f);
		} else if (StartupWizard.toggle15x15) {
			heightPoint = widthPoint + new Vector3(0f, (Configuration.MIN_HEIGHT_OF_XMODULE_OEM / 10f), 0f);		
		} else if (StartupWizard.toggle20x20) {
			heightPoint = widthPoint + new Vector3(0f, (Configuration.MIN_HEIGHT_OF_XMODULE_TRUSSWIRE / 10f), 0f);
		} else {
			heightPoint = widthPoint + new Vector3(0f, (Configuration.MIN_HEIGHT_OF_XMODULE_TECHWIRE / 10f), 0f);		
		}
		
		newObjectCoordinate = new ObjectCoordinate(startingPoint, widthPoint, heightPoint);
		return true;
	}

	/**
	 * resets the builder
	 */ 
	public void resetState() {
		// This sets newObjectCoordinate to null, so it must run after every use of that field. It
		// also releases the semaphore taken in startBuildingNewModule.
		RenderObjectCoordinate.instance.clearLines();
		ListOfMaterials.updateGUIContent();
		newObjectCoordinate = null;
		
		oldYPos = 0f;
		building = false;
		GlobalAbstraction.instance.releaseBuildingSemaphor ();
	}

	/**
	 * Shows the model being created. It reacts to inputs (mouse position)
	 */ 
	public void show() {
		// if user presses escape -> delete the current CO
		if(Input.GetKeyDown(KeyCode.Escape)) {
			resetState();
			return;
		}
		
		
		Vector3 snappedHeightPoint = GraphicUtils.findSnappedYPosition(newObjectCoordinate);

		// prevents flickering
		if (snappedHeightPoint.y == oldYPos) {
			return;
		}
		
		// Nothing found yet
		if (snappedHeightPoint.Equals(Vector3.zero)) {
			return;
		}
		
		// The snapped point is applied first, and the checks below may overwrite it. Both checks
		// test the snapped point, not the clamped one.
		newObjectCoordinate.setHeightPoint(snappedHeightPoint);
		
		// Check if max y is trespassed 
		Validation yValidation = GraphicUtils.checkBoundsAndCollisionYDirection (snappedHeightPoint);
		if (!yValidation.isOK ()) {
			Vector3 old = newObjectCoordinate.getWidthPoint();
			// Over the limit, the height is clamped to the general maximum, placed at the width
			// point's x and z.
			Vector3 modifiedHeightPoint = new Vector3(old.x, Configuration.GENERAL_MAX_HEIGTH/10f, old.z);
			newObjectCoordinate.setHeightPoint (modifiedHeightPoint);
		}
		
		
		// Check if min y is respected
		Validation heightValidation = GraphicUtils.checkMinHeigthBounds (snappedHeightPoint, newObjectCoordinate.getStartingPoint().y);
		// Under the minimum, the height is reset to the starting y plus the minimum height for the
		// chosen size.
		if (!heightValidation.isOK()) {
			Vector3 old = newObjectCoordinate.getWidthPoint();
			Vector3 modifiedHeightPoint;
			if (StartupWizard.toggle10x10) {
				modifiedHeightPoint = new Vector3 (old.x,(Configuration.MIN_HEIGHT_OF_XMODULE_CROSSWIRE / 10f) + newObjectCoordinate.getStartingPoint().y,old.z);
			} else if (StartupWizard.toggle15x15) {
				modifiedHeightPoint = new Vector3 (old.x,(Configuration.MIN_HEIGHT_OF_XMODULE_OEM / 10f) + newObjectCoordinate.getStartingPoint().y,old.z);
			} else if (StartupWizard.toggle20x20) {
				modifiedHeightPoint = new Vector3 (old.x,(Configuration.MIN_HEIGHT_OF_XMODULE_TRUSSWIRE / 10f) + newObjectCoordinate.getStartingPoint().y,old.z);
			} else {
				modifiedHeightPoint = new Vector3 (old.x,(Configuration.MIN_HEIGHT_OF_XMODULE_TECHWIRE / 10f) + newObjectCoordinate.getStartingPoint().y,old.z);
			}

			
			// If that minimum box would stand next to a cube, it is raised by the same step that
			// adjustObjectCoordinate later lowers the base by. For example, 20x20 adds 2 units.
			if(GraphicUtils.checkNextToCube(newObjectCoordinate.getStartingPoint(),newObjectCoordinate.getWidthPoint(), modifiedHeightPoint, null)) {
				if (StartupWizard.toggle10x10) {
					modifiedHeightPoint = new Vector3(modifiedHeightPoint.x, modifiedHeightPoint.y + 1f, modifiedHeightPoint.z);		
				} else if (StartupWizard.toggle15x15) {
					modifiedHeightPoint = new Vector3(modifiedHeightPoint.x, modifiedHeightPoint.y + 1.5f, modifiedHeightPoint.z);		
				} else if (StartupWizard.toggle20x20) {
					modifiedHeightPoint = new Vector3(modifiedHeightPoint.x, modifiedHeightPoint.y + 2f, modifiedHeightPoint.z);		
				} else {
					modifiedHeightPoint = new Vector3(modifiedHeightPoint.x, modifiedHeightPoint.y + 2.5f, modifiedHeightPoint.z);		
				}
			} 
			newObjectCoordinate.setHeightPoint (modifiedHeightPoint);
		}
		
		// prevent to place xmodule next to cube
		if (GraphicUtils.checkNextToCube(newObjectCoordinate.getStartingPoint(),newObjectCoordinate.getWidthPoint(), snappedHeightPoint, null)) {
			return;
		}
		
		// show object
		RenderObjectCoordinate.instance.renderLines (newObjectCoordinate);
		
		// put coordinate text
		RenderCoordinateTextBox.renderCoordinateTextBox(newObjectCoordinate.getStartingPoint(), newObjectCoordinate.getWidthPoint(), newObjectCoordinate.getHeightPoint());
		
		// Update old y position to improve flickering behaviour
		oldYPos = snappedHeightPoint.y;
	}

	/**
	 * When ray cast is done the model is finally placed in the space. 
	 */
	public void stopBuildingNewModule() {
		if (!this.isBuilding ()) {
			return;
		}

		// final adjustments
		adjustObjectCoordinate ();
		
		// Draw it and save it to model
		XModuleConfiguration configuration = new XModuleConfiguration(newObjectCoordinate,null,xmodule.getID(), null, null);
		// The base is lowered before the configuration is built. The new xmodule is drawn and
		// added to the model, then linked to its parent as a top child, and only after that does
		// resetState null the coordinate.
		XModule newXModule = GraphicUtils.drawXModule(configuration);
		GlobalAbstraction.instance.addObjectToModel(newXModule);
		
		// Associate it with the parent xmodule
		xmodule.addTopChild(newXModule.getID());
		
		// remember that no longer building
		resetState();


		// update the flow of construction
		XSketchUtil.updateFlowWithoutRedrawing ();
		
	}

	/**
	 * Returns true if builder is currently active (a new model will be created when hitting the ending point)
	 */ 
	public bool isBuilding() {
		return building;
	}
	
	/// <summary>
	/// Only the starting and width points drop, so the box grows taller. A 20x20 base at y 5 moves
	/// to y 3 while the height point stays put, which adds 20 to getHeight.
	/// </summary>
	private void adjustObjectCoordinate() {
		if (StartupWizard.toggle10x10) {
			newObjectCoordinate.setStartingPoint (newObjectCoordinate.getStartingPoint() + new Vector3 (0f, -1f, 0f));
			newObjectCoordinate.setWidthPoint (newObjectCoordinate.getWidthPoint() + new Vector3 (0f, -1f, 0f));		
		} else if (StartupWizard.toggle15x15) {
			newObjectCoordinate.setStartingPoint (newObjectCoordinate.getStartingPoint() + new Vector3 (0f, -1.5f, 0f));
			newObjectCoordinate.setWidthPoint (newObjectCoordinate.getWidthPoint() + new Vector3 (0f, -1.5f, 0f));		
		} else if (StartupWizard.toggle20x20) {
			newObjectCoordinate.setStartingPoint (newObjectCoordinate.getStartingPoint() + new Vector3 (0f, -2f, 0f));
			newObjectCoordinate.setWidthPoint (newObjectCoordinate.getWidthPoint() + new Vector3 (0f, -2f, 0f));		
		} else {
			newObjectCoordinate.setStartingPoint (newObjectCoordinate.getStartingPoint() + new Vector3 (0f, -2.5f, 0f));
			newObjectCoordinate.setWidthPoint (newObjectCoordinate.getWidthPoint() + new Vector3 (0f, -2.5f, 0f));		
		}
	}
}
