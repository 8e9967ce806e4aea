/*
 * Lets the user draw a box-shaped module with three clicks (starting point, width point, height
 * point), and draws the side menu for file, print, clear, render, restart and exit. Update reads a
 * click and advances the static ClickSequenceStateHolder. updateObjectCoordinates then stores the
 * clicked point in the static ObjectCoordinate, and renderScene previews the next point every
 * frame. A failed validation on a click reverts it, so the state stays at the earlier step until a
 * valid click. A click on a module's top starts a TopModuleBuilder instead of a new drawing. File
 * dialogs report back through callbacks that load or save and turn the mouse and menu back on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// The drawing fields are static, so every instance of this component shares one coordinate, state
/// holder and clicked IDs; Start recreates them.
/// </summary>
public class CreateXModuleInstance : MonoBehaviour
{
	
	// Style stuff
	public GUISkin buildSkin;
	public GUIStyle h1GUIStyle;
	public GUIStyle h2GUIStyle;
	public GUIStyle h3GUIStyle;
	public Texture xsketchLogo;
	public Texture xmoduleLogo;
	public FileIO fileIO;
	public FileBrowser fileBrowser;
	
	// Drawing stuff
	private static ObjectCoordinate objectCoordinate;
	/// <summary>
	/// Both updateObjectCoordinates and renderScene switch on this state; updateObjectCoordinates
	/// sees the state after click() has run.
	/// </summary>
	private static ClickSequenceStateHolder stateHolder;
	/// <summary>
	/// Set to "" at the start of each starting-point calculation when nothing is hit, to the
	/// clicked transform's name when something is, and to null after a module is created.
	/// </summary>
	private static string initiatingComponentID;
	/// <summary>
	/// Only overwritten when the clicked transform has a parent, so it can still hold the parent of
	/// an earlier click. It is the key used to look the module up in handleBuildUpwards and is
	/// passed to the collision checks.
	/// </summary>
	private static string initiatingComponentParentID;
	private static Mouse mouse;
	/// <summary>
	/// Found by Configuration.SCENE_CONST in Start; its renderer bounds decide where a loaded
	/// accessory is placed.
	/// </summary>
	private static GameObject scene;
	/// <summary>
	/// Non-null only while a module is being built on top of another; cleared by clearObjectDrawing
	/// or by the next click in handleBuildUpwards.
	/// </summary>
	private TopModuleBuilder topModuleBuilder;
    
	// File
	private string saveFileName;
	
	// Selection for submenu
	private submenuItems submenuSelection;
	/// <summary>
	/// Chooses which submenu OnGUI draws next to the side menu; none draws neither.
	/// </summary>
	private enum submenuItems
	{
		none,
		print,
		load
	}
	
	// Setting offset to render buttons
	private int offsetY = -90;
	
	// Vertical position of the save info label
	private int vertical = Screen.height + 30;
	
	// Initial position for menu buttons
	private float startPosLeft = 25.0f;
	
	// Camera initial position
	private Vector3 cameraRotation;
	/// <summary>
	/// Captured from the first camera in Start; moveCameraBackToZero tweens back to this pose and
	/// cameraRotation.
	/// </summary>
	private Vector3 cameraPosition;
	private Vector3 rotation;
	
	// Animation
	private float indent = 0.0f;
	
	// Disable menu when set
    public static bool disableMenu = false;

	/// <summary>
	/// Must run before the first Update, which uses the static objects created here. disableMenu
	/// starts true, so OnGUI shows only the Menu button until it is pressed.
	/// </summary>
	void Start()
	{
		objectCoordinate = new ObjectCoordinate();
		stateHolder = new ClickSequenceStateHolder();
		mouse = new Mouse(Configuration.LEFT_MOUSE_BUTTON);
		scene = GameObject.Find(Configuration.SCENE_CONST);
		Configuration.loadImages();
		Configuration.setup();
		disableMenu = true;
		cameraRotation = Camera.allCameras[0].transform.eulerAngles;
		cameraPosition = Camera.allCameras[0].transform.position;
	}
	
	void Update ()
	{
		// Escape is handled first each frame, so a cancel resets the drawing state before any
		// click in the same frame is processed.
		handleCancelDrawing();
		
		if(mouse.isClick()) 
		{
			
			// Unselect the selected accessory and set it to the default color
			if(GlobalAbstraction.instance.hasSelectedAccessory()) 
			{
				// The accessory is recolored through SendMessage before it is unselected, while
				// the selection still points at it.
				GlobalAbstraction.instance.getSelectedAccessoryAsGameObject().SendMessage("setDefaultColorOnAccessory");
				GlobalAbstraction.instance.unselectAccessory();
			}
			
			// Outside sketch mode a click only deselects an accessory; returning here also skips
			// renderScene for this frame.
			if(!GlobalAbstraction.instance.isSketchMode()) 
			{
				return;
			}
			
			// Trigger the mouse click
			stateHolder.click();
			
			// Update the ObjectCoordinate
  			updateObjectCoordinates();
			
			// A true result means the click went to building on top of a module, so it is reverted
			// to leave the drawing state where it was.
			if (handleBuildUpwards()) 
			{
				stateHolder.revertClick();
				return;
			}
			else if (stateHolder.getState() == DrawingState.STARTING_POINT_SELECTED)
			{
				// The first valid point takes the building semaphore; clearObjectDrawing releases
				// it on cancel or after creation.
				GlobalAbstraction.instance.takeBuildingSemaphor();
			}
			else if (stateHolder.getState() == DrawingState.HEIGTH_POINT_SELECTED)
			{
				// The third click builds the module and clears the state; returning skips the
				// preview, which has nothing left to draw.
				createXModuleAndClearDrawingState();
				XSketchUtil.updateFlowWithoutRedrawing();
				return;
			}
		} 
		
		// Render the object drawing/selection
		renderScene();
	}
	
	/// <summary>
	/// Applies the click to objectCoordinate for the state reached after it. Each failed check
	/// passes revertClick true, so the state steps back and the user has to click again.
	/// </summary>
	private void updateObjectCoordinates() 
	{
		switch (stateHolder.getState()) 
		{
			case DrawingState.NOTHING_SELECTED:
			case DrawingState.STARTING_POINT_SELECTED:
				// calculateStartingPoint can revert the click itself and return Vector3.zero when
				// the target is off-limits.
				Vector3 startingPoint = calculateStartingPoint();
				
				// Validate selection
				Validation boundsCheck = GraphicUtils.checkBoundsAndCollisionAtWidthPoint(scene, null, startingPoint, null, null, false);
				updateUIBasedOnValidationResult(boundsCheck, true);
				
				// Only set the starting point if requirements are met
				if(!boundsCheck.isOK()) {
					break;
				}
				
				// The point is snapped before it is stored, and the minimum width point is then
				// derived from the snapped start.
				Vector3 snapped = GraphicUtils.snap3D(startingPoint);
				objectCoordinate.setStartingPoint(snapped);
				objectCoordinate.calculateMinWidthPoint();
        	    break;
			// The width point lies on the X or Z axis through the start (see projectOnAxis) and
			// must pass both the collision check and the minimum-width check.
			case DrawingState.WIDTH_POINT_SELECTED:
				
				// Set the width
				Vector3 widthSelection = findSnappedProjectedXZPosition();
				
				// Validate selection
				Validation widthBoundsCheck = GraphicUtils.checkBoundsAndCollisionAtWidthPoint(scene, objectCoordinate, widthSelection, null, initiatingComponentParentID, true);
				updateUIBasedOnValidationResult(widthBoundsCheck, true);

				// Only set the width point is requirements are met
				if(!widthBoundsCheck.isOK()) {
					break;
				}
				
				Validation minWidthBoundsCheck = GraphicUtils.checkMinWidthBounds(objectCoordinate.getStartingPoint(), widthSelection);
				updateUIBasedOnValidationResult(minWidthBoundsCheck, true);
				
				// Only set the width if requirements are met
				if(!minWidthBoundsCheck.isOK()) {
					break;
				}

        	    objectCoordinate.setWidthPoint(widthSelection);
				break;
			// A valid height is not set here: renderScene's preview already stored it in
			// objectCoordinate during the previous frames. Only a failed Y check is handled, by
			// clamping the height to GENERAL_MAX_HEIGTH/10 at the selected x and z.
			case DrawingState.HEIGTH_POINT_SELECTED:
				Vector3 heigthSelection = GraphicUtils.findSnappedYPosition(objectCoordinate);
				
				// Vector3.zero is treated as "no height found", which keeps whatever height the
				// preview stored last.
				if(heigthSelection.Equals(Vector3.zero)) 
				{
					break;
				}
				
				Validation boundsCheckY = GraphicUtils.checkBoundsAndCollisionYDirection(heigthSelection);
				if(!boundsCheckY.isOK())
				{
					objectCoordinate.setHeightPoint(new Vector3(heigthSelection.x, Configuration.GENERAL_MAX_HEIGTH/10, heigthSelection.z));
				}
				break;
			}	
	}

	// Called in Update, used to render the object drawing/selection
	private void renderScene ()
	{
		switch (stateHolder.getState()) 
		{
			case DrawingState.STARTING_POINT_SELECTED:
				// The candidate width point follows the mouse, projected and snapped the same way
				// as the width click.
				Vector3 widthSelectionRender = findSnappedProjectedXZPosition();
				
				// Validate selection
				Validation boundsCheck = GraphicUtils.checkBoundsAndCollisionAtWidthPoint(scene, objectCoordinate, widthSelectionRender, null, initiatingComponentParentID, true);
				updateUIBasedOnValidationResult(boundsCheck, false);
				
				// Only set the starting point if requirements are met
				if(!boundsCheck.isOK()) {
					break;
				}
				
				// Draws the line from the stored start to the candidate point and shows its
				// coordinates.
				RenderObjectCoordinate.instance.renderLine(objectCoordinate.getStartingPoint(), widthSelectionRender);
				RenderCoordinateTextBox.renderCoordinateTextBox(objectCoordinate.getStartingPoint(), widthSelectionRender);
				break;
				
			case DrawingState.WIDTH_POINT_SELECTED:
				// With the width fixed, the mouse now sets the height and stores it, which is the
				// value the height click keeps.
				Vector3 heigthSelection = GraphicUtils.findSnappedYPosition(objectCoordinate);
				// Returns instead of breaking, so the top-module preview below is also skipped for
				// this frame.
				if(heigthSelection.Equals(Vector3.zero)) 
				{
					return;
				}
				
				Validation boundsCheckY = GraphicUtils.checkBoundsAndCollisionYDirection(heigthSelection);
				updateUIBasedOnValidationResult(boundsCheckY, false);
				
				if(boundsCheckY.isOK())
				{
					// The minimum height is measured from the starting point's y, so modules
					// stacked higher are judged from their own base.
					Validation minHeightBoundsCheck = GraphicUtils.checkMinHeigthBounds(heigthSelection, objectCoordinate.getStartingPoint().y);
					updateUIBasedOnValidationResult(minHeightBoundsCheck, false);
					
					// Below the minimum, the height snaps to the profile's minimum height/10. The
					// StartupWizard toggles are tested in order 10x10, 15x15, 20x20, and otherwise
					// the techwire minimum is used, so the first true toggle wins.
					if(!minHeightBoundsCheck.isOK()) 
					{
						Vector3 initialPositionAfterError;
						if(true == StartupWizard.toggle10x10)
						{
							initialPositionAfterError = new Vector3(objectCoordinate.getWidthPoint().x, Configuration.MIN_HEIGHT_OF_XMODULE_CROSSWIRE/10, objectCoordinate.getWidthPoint().z);
						}
						else if(true == StartupWizard.toggle15x15)
						{
							initialPositionAfterError = new Vector3(objectCoordinate.getWidthPoint().x, Configuration.MIN_HEIGHT_OF_XMODULE_OEM/10, objectCoordinate.getWidthPoint().z);
						}
						else if(true == StartupWizard.toggle20x20)
						{
							initialPositionAfterError = new Vector3(objectCoordinate.getWidthPoint().x, Configuration.MIN_HEIGHT_OF_XMODULE_TRUSSWIRE/10, objectCoordinate.getWidthPoint().z);
						}
						else
						{
							initialPositionAfterError = new Vector3(objectCoordinate.getWidthPoint().x, Configuration.MIN_HEIGHT_OF_XMODULE_TECHWIRE/10, objectCoordinate.getWidthPoint().z);
						}
						
						// If that minimum box sits next to a cube, it is raised once by 1, 1.5, 2
						// or 2.5 by profile. With 15x15, for example, y becomes
						// MIN_HEIGHT_OF_XMODULE_OEM/10 + 1.5.
						if(GraphicUtils.checkNextToCube(objectCoordinate.getStartingPoint(), objectCoordinate.getWidthPoint(), initialPositionAfterError, null))
						{
							if(true == StartupWizard.toggle10x10)
							{
								initialPositionAfterError = new Vector3(initialPositionAfterError.x, initialPositionAfterError.y + 1f, initialPositionAfterError.z);
							}
							else if(true == StartupWizard.toggle15x15)
							{
								initialPositionAfterError = new Vector3(initialPositionAfterError.x, initialPositionAfterError.y + 1.5f, initialPositionAfterError.z);
							}
							else if(true == StartupWizard.toggle20x20)
							{
								initialPositionAfterError = new Vector3(initialPositionAfterError.x, initialPositionAfterError.y + 2f, initialPositionAfterError.z);
							}
							else
							{
								initialPositionAfterError = new Vector3(initialPositionAfterError.x, initialPositionAfterError.y + 2.5f, initialPositionAfterError.z);
							}
						}
						
						// Stored here, so a height click in this frame creates the module with
						// this corrected height.
						objectCoordinate.setHeightPoint(initialPositionAfterError);
						RenderObjectCoordinate.instance.renderLines(objectCoordinate.getStartingPoint(), objectCoordinate.getWidthPoint(), initialPositionAfterError);
						RenderCoordinateTextBox.renderCoordinateTextBox(objectCoordinate.getStartingPoint(), objectCoordinate.getWidthPoint(), initialPositionAfterError);
						break;
					}
					
					// A valid height next to a cube is rejected: the previous height point stays,
					// and no lines are drawn this frame.
					if(!GraphicUtils.checkNextToCube(objectCoordinate.getStartingPoint(), objectCoordinate.getWidthPoint(), heigthSelection, null))
					{
						objectCoordinate.setHeightPoint(heigthSelection);
				    	RenderObjectCoordinate.instance.renderLines(objectCoordinate.getStartingPoint(), objectCoordinate.getWidthPoint(), heigthSelection);
						RenderCoordinateTextBox.renderCoordinateTextBox(objectCoordinate.getStartingPoint(), objectCoordinate.getWidthPoint(), heigthSelection);
					}
					else
				    {
					    break;
					}
				}
				else
				{
					// An out-of-bounds height is stored without drawing; if the user clicks now,
					// updateObjectCoordinates clamps it to the maximum.
					objectCoordinate.setHeightPoint(heigthSelection);
				}
				break;
		}
		// This is used to show stuff when building another horizontal module on top
		if(topModuleBuilder != null && topModuleBuilder.isBuilding())
		{
			// Runs in every state unless the WIDTH_POINT_SELECTED branch returned early.
			topModuleBuilder.show();
		}
	}

	// This is used to revert the click-state when validation fails
	private void updateUIBasedOnValidationResult (Validation validationResult, bool revertClick) 
	{
		// Its only effect is to revert the last click, and only when the result failed and
		// revertClick is true.
		if(!validationResult.isOK()) 
		{
			if (revertClick) 
			{
				stateHolder.revertClick();		
			}
		}
	}
	
	// Finds X and Z position of where the clicked object is on the scene
	private Vector3 calculateStartingPoint() 
	{
		Vector3 target;
		// Finds the transform under the cursor; its name and parent name decide how the point is
		// found and which module a top click refers to.
		Transform transformClicked = GraphicUtils.getTransformClickedOn(Input.mousePosition);
		// Reset first, so a click that hits nothing leaves an empty ID rather than the one from
		// the last click.
		initiatingComponentID = "";
		
		if(transformClicked != null) 
		{
			initiatingComponentID = transformClicked.name;
		    if(transformClicked.parent != null) 
			{
			    initiatingComponentParentID = transformClicked.parent.name;
			} 
		}
		
		// Hack for handling that corners of X-Module are relatively seen small therefor the weird user experience:
		// If corner is clicked, try find coordinates based on XZ positions clicked through any object, unless if object is not recognized, then take coordinates of corner
		// If anything else is clicked, find position normally
		if(initiatingComponentID.Equals(XModule.LOWER_RIGHT_CORNER_CONST) || initiatingComponentID.Equals(XModule.LOWER_LEFT_CORNER_CONST))
		{
			target = GraphicUtils.findXZMousePositionOnSceneThroughAllObjects(Input.mousePosition);
			// If the point found through all objects lies outside the corner's collider bounds,
			// the corner's own x and z are used with y set to 0.
			if(!transformClicked.GetComponent<Collider>().bounds.Contains(target))
			{
				target = new Vector3(transformClicked.position.x, 0, transformClicked.position.z);
			}
		} 
		else if(initiatingComponentID.Equals(XModule.CANVAS_CONST)) 
		{
			// A click on the canvas yields zero, which the check below treats as off-limits.
			target = Vector3.zero;
		} 
		else 
		{
			target = GraphicUtils.findXZMousePositionOnScene(Input.mousePosition);	
		}
		
		// Don't draw if something off-limits is clicked
		if(target.Equals(Vector3.zero))
		{
			// Vector3.zero marks an off-limits click, so the click is reverted here. A hit exactly
			// at the origin is treated the same way.
			stateHolder.revertClick();
			return Vector3.zero;
		}
		return target;
	}
	
	// This will calculate a projected position (ie. maps 3d position on XZ-plane)
	private Vector3 findSnappedProjectedXZPosition() 
	{
		// Takes the mouse point on the XZ plane through all objects, projects it onto the axis
		// through the start, then snaps it relative to the start using the projected distance.
		Vector3 targetPosition = GraphicUtils.findXZMousePositionOnSceneThroughAllObjects(Input.mousePosition);
		Vector3 projectedPosition = projectOnAxis(objectCoordinate.getStartingPoint(), targetPosition);
		float distance = Vector3.Distance(objectCoordinate.getStartingPoint(), projectedPosition);
		return GraphicUtils.snap3D(projectedPosition, objectCoordinate.getStartingPoint(), distance);
	}
	
	// Finalize drawing and clear drawing state
	private void createXModuleAndClearDrawingState() 
	{
		// Builds the module from the current coordinate, registers it with the model, then clears
		// the drawing. A fresh ObjectCoordinate is created so the next drawing starts empty.
		XModuleConfiguration xModuleConfiguration = new XModuleConfiguration (objectCoordinate);
		XModule newXModule = GraphicUtils.drawXModule(xModuleConfiguration);
		GlobalAbstraction.instance.addObjectToModel(newXModule);
		clearObjectDrawing();
		objectCoordinate = new ObjectCoordinate();
		initiatingComponentID = null;
	}
	
	// Handles cancelling drawing
	private void handleCancelDrawing() 
	{
		// Escape deselects the selected module. Canvases without an image path go back to
		// CANVAS_COLOR, and the frame goes back to FRAME_COLOR.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if(GlobalAbstraction.instance.hasSelectedObject()) 
			{
				XModule alreadySelectedObject = GlobalAbstraction.instance.getSelectedObject();
				if(alreadySelectedObject.getCanvasFront() != null && alreadySelectedObject.getConfiguration().getFrontCanvasImagePath() == null)
				{
					alreadySelectedObject.getCanvasFront().getCanvas().GetComponent<Renderer>().material.color = Configuration.CANVAS_COLOR;
				}
				if(alreadySelectedObject.getCanvasBack() != null && alreadySelectedObject.getConfiguration().getBackCanvasImagePath() == null)
				{
					alreadySelectedObject.getCanvasBack().getCanvas().GetComponent<Renderer>().material.color = Configuration.CANVAS_COLOR;
				}
				GlobalAbstraction.instance.clearSelectedObject();
				GraphicUtils.changeColorOfXModule(alreadySelectedObject.getParent().transform, Configuration.FRAME_COLOR);
			}
		}
		// A second, independent Escape check cancels any drawing in progress, whether or not a
		// module was selected.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			clearObjectDrawing();
		}
	}
	
	// Clears the drawing state and sets it to DRAWING_NOT_STARTED
	private void clearObjectDrawing() 
	{
		// Used both for Escape and after a module is created: it removes the preview lines, resets
		// the state, releases the building semaphore and drops any top-module builder.
		RenderObjectCoordinate.instance.clearLines();
		stateHolder.reset();
		GlobalAbstraction.instance.releaseBuildingSemaphor();
		
		if(topModuleBuilder != null) 
		{
			topModuleBuilder = null;
		}
	}


	/// <summary>
	/// Snaps a direction to the X or Z axis using Vector3.Angle, which returns 0 to 180 degrees, so
	/// the two branches cover that whole range. Example: start (0,0,0) and mouse (3,0,1) give
	/// 18.4°, so the result is (3,0,0). Mouse (1,0,-3) gives 71.6°, so it projects on back to
	/// (0,0,-3).
	/// </summary>
	private Vector3 projectOnAxis(Vector3 startingPoint, Vector3 mousePos) 
	{
		// The projection vectors
		Vector3 arrow = Vector3.right;
		Vector3 elbow = Vector3.back;
		
		// Ending point vector
		Vector3 ending = mousePos - startingPoint;

		float angle = Vector3.Angle(arrow, ending);
		// If angle is like < 45 or >= 135 && < 180 project on X axis
		if(angle < 45 || (angle >= 135 && angle <= 180))
		{
			Vector3 projectedPositionOnX = Vector3.Project(ending, arrow);
			return projectedPositionOnX + startingPoint;
		} 
		// Else if angle is between 45 and < 135 project on Z axis
		else if(angle >= 45 && angle < 135) 
		{
			Vector3 projectedPositionOnZ = Vector3.Project(ending, elbow);
			return projectedPositionOnZ + startingPoint;
		}
		// Should not get here
		return Vector3.zero;
	}
	
	// Handle build upwards
	private bool handleBuildUpwards() 
	{
		// The first click on a module's top starts a builder if there is room. Any later click
		// while a builder exists stops it and returns true, so that click is reverted. With no
		// room it returns false, and the click is handled as normal drawing.
		if(initiatingComponentID.Equals(XModule.TOP_CONST) && topModuleBuilder == null) 
		{
			// Find the XModule
			XModule currentXModule = GlobalAbstraction.instance.getObjectFromModel(initiatingComponentParentID);
			
			// Check that we can fit another one
			if(currentXModule.getObjectCoordinate().getHeightPoint().y >= Configuration.GENERAL_MAX_HEIGTH/10 || currentXModule.getObjectCoordinate().getHeightPoint().y + Configuration.MIN_HEIGHT_OF_XMODULE_CROSSWIRE/10 > Configuration.GENERAL_MAX_HEIGTH/10)
			{
			    return false;
			}

			// Start the building
			topModuleBuilder = new TopModuleBuilder(currentXModule);
			// The result of startBuildingNewModule decides whether Update reverts the click.
			return topModuleBuilder.startBuildingNewModule();
		} 
		else if (topModuleBuilder != null) 
		{
			topModuleBuilder.stopBuildingNewModule();
			topModuleBuilder = null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Immediate-mode GUI: each GUI.Button draws and returns true on the frame it is clicked.
	/// GUI.enabled is set before groups of buttons to grey out file and print features outside
	/// desktop players and editors; it carries over to the following controls until set again.
	/// </summary>
	void OnGUI () 
	{
		// Style of the buttons
		GUI.skin = buildSkin;
		// Toggle menu disable
		if(!XSketchUtil.printTrigger || !disableMenu) 
		{
			// The Menu button is hidden only while a print is triggered and the menu is disabled
			// at the same time.
			if(GUI.Button(new Rect(25, 460, 90, 30), Configuration.MENU_BUTTON))
			{
				disableMenu = !disableMenu;
				Mouse.consumeNextClick = true;
				submenuSelection = submenuItems.none;
			}
		}
				
		// Submenu buttons sit 100 px to the right of the side menu, and offsetY is added to their
		// y, so Print Sketch is at 635 - 90 = 545.
		switch(submenuSelection) 
		{
			// Trigger print dialog
			case submenuItems.print:
				// Print Sketch button
				if(GUI.Button(new Rect(startPosLeft + indent + 100, 635 + offsetY, 150, 30), Configuration.PRINT_BUTTON_SCREEN_TEXT ))
				{
					Mouse.consumeNextClick = true;
					Mouse.disable = true;
					ListOfMaterials.disable = true;
					disableMenu = true;
					XSketchUtil.printTrigger = true;
					submenuSelection = submenuItems.none;
					Mouse.disable = false;
					return;
				}
				// Print List of Materials button
				GUI.enabled = GlobalAbstraction.instance.isSketchMode();
				if(GUI.Button(new Rect(startPosLeft + indent + 100, 665 + offsetY, 150, 30), Configuration.PRINT_BUTTON_LIST_OF_MATERIALS_TEXT))
				{
					Mouse.consumeNextClick = true;
					Mouse.disable = true;
					disableMenu = true;
					XSketchUtil.printListOfMaterialsTrigger = true;
					submenuSelection = submenuItems.none;
					Mouse.disable = false;
					return;
				}
				break;
			
			// Load / Save submenu
			case submenuItems.load:
				// Can't load or save in WebPlayer due to file-restrictions
				if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
				{
					GUI.enabled = true;
				} 
				else 
				{
					GUI.enabled = false;	
				}
				// Load X-Sketches
				if(GUI.Button(new Rect(startPosLeft + indent + 100, 600 + offsetY, 150, 30), Configuration.LOAD_XSKETCH_TEXT))
				{
					Mouse.disable = true;
					disableMenu = true;
					
					// Dialog paths
					string xmlPath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "XML";
					string xmlThumbPath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "XML" + Path.AltDirectorySeparatorChar + ".thumbs";
					
					if(!Directory.Exists(xmlPath))
					{
						Directory.CreateDirectory(xmlPath);
					}
					if(!Directory.Exists(xmlThumbPath))
					{
						Directory.CreateDirectory(xmlThumbPath);
					}
					
					// The browser reports the choice later through LoadCallback, which turns the
					// mouse and menu back on; until then both stay disabled.
					fileBrowser.ShowLoadBrowser("Load X-Sketch", LoadCallback, xmlThumbPath, xmlPath, fileBrowser.GetDefaultRect());
					submenuSelection = submenuItems.none;
					return;
				}
				
				// Load template
				if(GUI.Button(new Rect(startPosLeft + indent + 100, 630 + offsetY, 150, 30), Configuration.LOAD_TEMPLATE_TEXT))
				{
					Mouse.disable = true;
					disableMenu = true;
				
					// Dialog paths
					string templatesPath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "Templates";
					string templateThumbPath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "Templates" + Path.AltDirectorySeparatorChar + ".thumbs";
					string templateImagePath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "Templates" + Path.AltDirectorySeparatorChar + "Pictures";
					
					if(!Directory.Exists(templatesPath))
					{
						Directory.CreateDirectory(templatesPath);
					}
					if(!Directory.Exists(templateThumbPath))
					{
						Directory.CreateDirectory(templateThumbPath);
					}
					if(!Directory.Exists(templateImagePath))
					{
						Directory.CreateDirectory(templateImagePath);
					}
			
					// Templates use their own folder with .thumbs and Pictures subfolders;
					// TemplateCallback handles the result.
					fileBrowser.ShowLoadBrowser("Load Templates", TemplateCallback, templateThumbPath, templatesPath, fileBrowser.GetDefaultRect());
					submenuSelection = submenuItems.none;
					return;
				}
				
				// Load accessories
				if(GUI.Button(new Rect(startPosLeft + indent + 100, 660 + offsetY, 150, 30), Configuration.LOAD_ACCESSORY_TEXT))
				{
					Mouse.disable = true;
					disableMenu = true;

					// Dialog paths
					string accessoryPath = Application.dataPath + System.IO.Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "Accessories";
					string accessoryThumbPath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "Accessories" + Path.AltDirectorySeparatorChar + ".thumbs";

					if(!Directory.Exists(accessoryPath))
					{
						Directory.CreateDirectory(accessoryPath);
					}
					if(!Directory.Exists(accessoryThumbPath))
					{
						Directory.CreateDirectory(accessoryThumbPath);
					}
			
					// AccessoriesCallback receives the chosen path and loads the accessory from
					// Resources by its file name.
					fileBrowser.ShowLoadBrowser("Load Accessories", AccessoriesCallback, accessoryThumbPath, accessoryPath, fileBrowser.GetDefaultRect());
					submenuSelection = submenuItems.none;
					return;
				}

				// Save, only in desktop-configuration so far
				if(GUI.Button(new Rect(startPosLeft + indent + 100, 690 + offsetY, 150, 30), Configuration.SAVE_BUTTON_TEXT))
				{
					disableMenu = true;
					
					// Dialog paths
					string xmlPath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "XML";
					string xmlThumbPath = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "XML" + Path.AltDirectorySeparatorChar + ".thumbs";
					
					if(!Directory.Exists(xmlPath))
					{
						Directory.CreateDirectory(xmlPath);
					}
					if(!Directory.Exists(xmlThumbPath))
					{
						Directory.CreateDirectory(xmlThumbPath);
					}
					Mouse.disable = true;
					// SaveCallback turns the mouse back on but not the menu, so after a save only
					// the Menu button remains until it is pressed.
					fileBrowser.ShowSaveBrowser("Save X-Sketch", SaveCallback, xmlThumbPath, xmlPath, fileBrowser.GetDefaultRect(), null);
					submenuSelection = submenuItems.none;
					return;
				}
			break;
		}
		
		// Standard menu
		GUI.DrawTexture(new Rect(Screen.width - xmoduleLogo.width, 50, xmoduleLogo.width, xmoduleLogo.height), xmoduleLogo);
		GUI.DrawTexture(new Rect(25, 25, xsketchLogo.width, xsketchLogo.height), xsketchLogo);
		// The coordinate text box is shown while building or dragging accessories and reset
		// otherwise.
		if(GlobalAbstraction.instance.isBuilding() || GlobalAbstraction.instance.getMouseDragModule().Equals(MouseDragUtil.MouseDragModule.Accessories))
		{
			RenderCoordinateTextBox.renderTextBox();
		}
		else
		{
			RenderCoordinateTextBox.reset();
		}
	    
		// Application title
		GUI.Label(new Rect(0, 15, Screen.width, 50), Configuration.SKETCH_TITLE, h1GUIStyle);
		// Version label
		GUI.Label(new Rect(10, Screen.height - 25 , 200, 30), "X-Sketch Ver. " + Configuration.VERSION + " by Lanveno", h2GUIStyle);
		// Save info label
		GUI.enabled = saveFileName != null;
		// Drawn always but greyed out when no save name is set; animateBox moves its y from just
		// below the screen into view and back.
		GUI.Label(new Rect((Screen.width - 450)/2, vertical , 350, 30), "Your sketch: '" + saveFileName + "' was saved" , h3GUIStyle);
        
		// With the menu disabled, none of the side buttons below are drawn.
		if (disableMenu) 
		{
			GUI.enabled = false;
            return;
        } 
		else 
		{
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer) 
			{
				GUI.enabled = true;
			} 
			else 
			{
				GUI.enabled = false;
			}
		}

		// Submenu button
		if (GUI.Button(new Rect(startPosLeft + indent, 600 + offsetY, 90, 30), Configuration.FILE_BUTTON_TEXT) && !Mouse.disable) 
		{
			Mouse.consumeNextClick = true;
			if(submenuSelection == submenuItems.load)
			{
				submenuSelection = submenuItems.none;
			} 
			else 
			{
				submenuSelection = submenuItems.load;
			}

		}

		// Printing follows the same desktop-only rule as the File submenu.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor) 
		{
			GUI.enabled = true;
		} 
		else 
		{
			GUI.enabled = false;
		}
		// Submenu button
		if (GUI.Button(new Rect(startPosLeft + indent, 635 + offsetY, 90, 30), Configuration.PRINT_BUTTON_TEXT) && !Mouse.disable) 
		{
			Mouse.consumeNextClick = true;
			if(submenuSelection == submenuItems.print)
			{
				submenuSelection = submenuItems.none;
			} 
			else 
			{
				submenuSelection = submenuItems.print;
			}

		}
		GUI.enabled = true;
		


		// Clear button
		if (GUI.Button(new Rect(startPosLeft + indent, 670 + offsetY, 90, 30), Configuration.CLEAR_BUTTON_TEXT) && !Mouse.disable) 
		{
			Mouse.consumeNextClick = true;
			moveCameraBackToZero();
			XSketchUtil.clearFlow();
			Rendition.RenderSketch();
		}
		// Render / Edit button - Changes text if not in sketch mode
		if (GUI.Button(new Rect(startPosLeft + indent, 705 + offsetY, 90, 30), Configuration.getRenderButtonText()) && !Mouse.disable) 
		{
			Mouse.consumeNextClick = true;
			XSketchUtil.renderScene();

		}

		GUI.enabled = true;
		// Restart button
		if (GUI.Button(new Rect(startPosLeft + indent, 740 + offsetY, 90, 30), Configuration.RESTART_BUTTON_TEXT) && !Mouse.disable) 
		{
			Mouse.consumeNextClick = true;
			XSketchUtil.restartFlow();
			StartCoroutine(GraphicUtils.loadNewLevel(Configuration.WIZARD_LEVEL_NAME));
		}
		// Exit button
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor) 
		{
			GUI.enabled = true;
		} 
		else 
		{
			GUI.enabled = false;	
		}
		// Application.Quit has no effect in the editor, so Exit only closes a built player.
		if (GUI.Button(new Rect(startPosLeft + indent, 775 + offsetY, 90, 30), Configuration.EXIT_BUTTON_TEXT) && !Mouse.disable) 
		{
			Mouse.consumeNextClick = true;
			Application.Quit();

		}
		GUI.enabled = true;
    }
	
	// Save the sketch with supplied name
	private void SaveCallback(string filename)
	{
	    // A null name means the dialog was cancelled. Otherwise the scene is saved, the name is
	    // kept for the label, and the slide-in animation starts.
	    if(filename != null) 
		{
			fileIO.saveScene(filename);
	        saveFileName = filename;
	        renderSaveInfo();
	    }
		Mouse.disable = false;
	}
	
	// Load the sketch
	private void LoadCallback(string filename)
	{
		// The current sketch is cleared before loading, and ".xml" is appended to the name the
		// browser returns. Afterwards the mouse and menu are turned back on.
		if(filename != null)
		{
			XSketchUtil.clearFlow();
			fileIO.loadScene(filename + ".xml", false);
		}
		Mouse.disable = false;
		disableMenu = false;
	}
	
	// Load a template
	private void TemplateCallback(string filename)
	{
		// Unlike LoadCallback, an empty name is also ignored. The scene is loaded with true as its
		// second argument and then rendered.
		if(filename != null && !String.Empty.Equals(filename)) 
		{
			XSketchUtil.clearFlow();
			fileIO.loadScene(filename + ".xml", true);
			Rendition.RenderSketch();
		}
		Mouse.disable = false;
		disableMenu = false;
	}
	
	/// <summary>
	/// Turns the chosen path into a spawned, selected accessory. A null path only turns the mouse
	/// and menu back on.
	/// </summary>
	private void AccessoriesCallback(string filename)
	{
		if(filename == null) 
		{
			Mouse.disable = false;
			disableMenu = false;
			return;
		}
		string [] parts = filename.Split(Path.DirectorySeparatorChar);
		// Only the last path segment is kept, because it is used as the Resources name under
		// Accessories/.
		filename = parts [parts.Length - 1];
        
		if(filename != null) 
		{
			moveCameraBackToZero();
			GameObject accesoryModel = (GameObject)Resources.Load("Accessories/" + filename);
			GameObject newAccessory = Instantiate(accesoryModel);
			// The name gets "|" plus a counter, which is then incremented; "Chair" with a counter
			// of 3 becomes "Chair|3", and the counter becomes 4.
			newAccessory.name = filename + "|" + GlobalAbstraction.accessoriesCounter++;
			newAccessory.AddComponent<BoxCollider>();
			newAccessory.AddComponent<AccessoryNavigationScript>();
			newAccessory.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			
			// Apply position to a specific position
			newAccessory.transform.position = new Vector3(0, 1, - (scene.transform.GetComponent<Renderer>().bounds.size.z/2) - 5);
			
			// Attach the mesh-renderer if none exists
			if(newAccessory.GetComponent<Renderer>() == null) 
			{
				newAccessory.AddComponent(typeof(MeshRenderer));
			}
			
			// Set the accessory as selected and attach to the scene
			newAccessory.SendMessage("selectAccessory", true);

			GlobalAbstraction.instance.addAccessory(newAccessory, filename);

			ListOfMaterials.updateGUIContent();
			
		}
		Mouse.disable = false;
		disableMenu = false;
	}

	// Animates the info that the sketch has been saved
	private IEnumerator animateBox() 
	{
		// Moves the label 2 px every 0.4 s. From Screen.height + 30 to Screen.height - 50 takes 40
		// steps (16 s), then it holds for 3 s. Sliding back to Screen.height + 50 takes 50 steps
		// (20 s), after which the name is cleared. vertical is not reset, so the next save starts
		// from Screen.height + 50.
		while(vertical > Screen.height - 50) 
		{
			vertical = vertical - 2;
			yield return new WaitForSeconds(0.4f);
		}
		yield return new WaitForSeconds(3f);
		while(vertical < Screen.height + 50) 
		{
			vertical = vertical + 2;
			yield return new WaitForSeconds(0.4f);
		}
		saveFileName = null;
	}
	
	// Calls the animateBox-coroutine
	protected void renderSaveInfo () 
	{
		// The animation starts only when a save name is set.
		if(saveFileName != null) 
		{
			StartCoroutine(animateBox());
		}
	}
	
	// Rotates and positions the camera back teo initial position
	protected void moveCameraBackToZero () 
	{
		// Tweens the first camera over 2 seconds to the rotation and position captured in Start.
		iTween.RotateTo (Camera.allCameras[0].gameObject, cameraRotation, 2.0F);
		iTween.MoveTo (Camera.allCameras[0].gameObject, cameraPosition, 2.0F);
	}
}

// Holds drawing states
public class DrawingState 
{
	/// <summary>
	/// The click sequence runs in this order, 0 to 3; ClickSequenceStateHolder's getState values
	/// are compared with these constants.
	/// </summary>
	public const int NOTHING_SELECTED = 0;
	public const int STARTING_POINT_SELECTED = 1;
	public const int WIDTH_POINT_SELECTED = 2;
	public const int HEIGTH_POINT_SELECTED = 3;
}
