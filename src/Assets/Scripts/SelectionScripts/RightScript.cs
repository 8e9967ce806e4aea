/// <summary>
/// Lets the user drag an xmodule's width point across the ground plane, and the height point
/// follows it sideways. OnMouseDrag starts a drag only when the parent sits at ground level, the
/// configuration has no top children and no other build is running. It takes the building
/// semaphore, which OnMouseUp releases. While a drag runs, Update projects the mouse and snaps the
/// result. A new point is applied and drawn only if it passes the bounds and collision, minimum
/// width and direction checks.
/// </summary>
public class RightScript : AbstractSelectionScript {
	private bool isDragging;
	private UnityEngine.Vector3 oldWorldCoordinate;
	
	private void OnMouseUp()
	{
		// Cleanup runs only for a drag this script started, so the semaphore is released only
		// after it was taken.
		if (!isDragging) return;
		RenderObjectCoordinate.instance.clearLines();
		isDragging = false;
		showCoordinateTextBox = false; // for performance
		// Zeroing the last accepted position means the first frame of the next drag is not
		// skipped, unless the mouse happens to project exactly onto the origin.
		oldWorldCoordinate = UnityEngine.Vector3.zero;
		GlobalAbstraction.instance.releaseBuildingSemaphor();
		this.xmodule.getConfiguration().clearConnectorPositions();
		XSketchUtil.updateFlow();
		updateColors();
	}
	
	void Update()
	{
		if(isDragging)
		{
			UnityEngine.Vector3 worldCoordinate = GraphicUtils.findPositionOnFakePlane(xmodule.getObjectCoordinate(),
				UnityEngine.Input.mousePosition);
			// The last position is stored only after every check passes, so a rejected position is
			// checked again on each frame.
			if(oldWorldCoordinate.Equals(worldCoordinate))
				return;
				
			// The y value is set to 0 before snapping so the width point stays on the ground.
			UnityEngine.Vector3 newWidthPoint = GraphicUtils.snap3D(new UnityEngine.Vector3(worldCoordinate.x, 0, worldCoordinate.z));
				
			// check bounds and collision
			Validation boundsValidation = GraphicUtils.checkBoundsAndCollisionAtWidthPoint(scene, xmodule.getObjectCoordinate(),
				newWidthPoint, this.xmodule.getID(), null);
			if (!boundsValidation.isOK())
				return;

			// check dist between p1 and p2
			Validation minWidthValidation = GraphicUtils.checkMinWidthBounds(this.xmodule.getObjectCoordinate().getStartingPoint(), newWidthPoint);
			if (!minWidthValidation.isOK())
				return;
			
			// check legal position
			if (!this.isLegalPosition(newWidthPoint, xmodule.getObjectCoordinate()))
				return;
				
			// it's okay now ! 
			this.xmodule.getObjectCoordinate().setWidthPoint(newWidthPoint);
			// The height point keeps its own height but takes the new x and z, so it stays
			// straight above the width point.
			this.xmodule.getObjectCoordinate().setHeightPoint(new UnityEngine.Vector3(newWidthPoint.x,
				xmodule.getObjectCoordinate().getHeightPoint().y, newWidthPoint.z));
			
			// render lines
			RenderObjectCoordinate.instance.renderLines(xmodule.getObjectCoordinate());
			RenderCoordinateTextBox.renderCoordinateTextBox(xmodule.getObjectCoordinate().getStartingPoint(),
				xmodule.getObjectCoordinate().getWidthPoint(), xmodule.getObjectCoordinate().getHeightPoint());
			oldWorldCoordinate = worldCoordinate; // for performance
		}
	}
	
	private void OnMouseDrag() 
	{
		// can only drag if ground is level
		if (this.xmodule.getParent().transform.position.y > 0)
		{ 
			return;
		}
		if(this.xmodule.getConfiguration().getTopChildren().Count > 0) 
			return;
		if(GlobalAbstraction.instance.isBuilding())
			return;
		if(!this.isDragging)
		{
			GlobalAbstraction.instance.takeBuildingSemaphor();
			this.isDragging = true;
			showCoordinateTextBox = true;
		}
	}

	protected override string getTooltipText()
	{
		return Configuration.RIGHT_TOOLTIP;
	}
	
	/// <summary>
	/// The new width point must stay on the same side of the starting point as the current one. The
	/// x axis is checked when the current points differ in x, otherwise the z axis. Example:
	/// starting x 0 and width x 5 give xdiff -5, so a new x of -1 is refused.
	/// </summary>
	public bool isLegalPosition(UnityEngine.Vector3 newWidthPoint, ObjectCoordinate objectCoordinate)
	{
		float xdiff = objectCoordinate.getStartingPoint().x - objectCoordinate.getWidthPoint().x;
		if (xdiff > 0)
			return newWidthPoint.x < objectCoordinate.getStartingPoint().x;
		else if (xdiff < 0)
			return newWidthPoint.x > objectCoordinate.getStartingPoint().x;

		float zdiff = objectCoordinate.getStartingPoint().z - objectCoordinate.getWidthPoint().z;
		if (zdiff > 0)
			return newWidthPoint.z < objectCoordinate.getStartingPoint().z;
		else if (zdiff < 0)
			return newWidthPoint.z > objectCoordinate.getStartingPoint().z;		
		
		// If the width point equals the starting point in both x and z, no position counts as
		// legal.
		return false;
	}

	protected Segment getSegment()
	{
		return this.xmodule.getRightSegment();
	}
	
	protected override void updateColors()
	{
		if(this.xmodule == null)
			return;
		this.getSegment().setColor(Configuration.FRAME_COLOR);
	}
}
