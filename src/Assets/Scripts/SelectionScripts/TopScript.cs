/// <summary>
/// Lets the user drag an xmodule's height point up and down. A drag starts only after the mouse has
/// been held for Configuration.DRAG_DELAY_CONSTANT seconds while no top children exist and no other
/// build runs. It takes the building semaphore until OnMouseUp. Each frame, Update takes a snapped
/// y position and checks bounds. If the point is below the minimum height, it clamps the point up
/// and skips drawing. Otherwise it draws the new shape when the point is not next to another cube.
/// </summary>
public class TopScript : AbstractSelectionScript {
	private bool isDragging;
	private float oldYPos;
	/// <summary>
	/// A value of -1 means no drag timer is pending.
	/// </summary>
	private float dragDelay = -1;
	
	private void OnMouseUp()
	{
		if(isDragging)
		{
			RenderObjectCoordinate.instance.clearLines();
			isDragging = false;
			showCoordinateTextBox = false;
			this.oldYPos = Configuration.GRID_ALIGNMENT_CONSTANT.y;
			GlobalAbstraction.instance.releaseBuildingSemaphor();
			this.xmodule.getConfiguration().clearConnectorPositions();
			XSketchUtil.updateFlow();
		}
		else
			this.resetDrag();
	}
	
	private void resetDrag()
	{
		this.dragDelay = -1;
	}

	void Update()
	{
		if(isDragging)
		{
			UnityEngine.Vector3 newPoint = GraphicUtils.findSnappedYPosition(this.xmodule.getObjectCoordinate());
			if (newPoint.y == this.oldYPos)
				return;
				
			// A zero vector from the snapping helper is taken as no usable position.
			if (newPoint.Equals(UnityEngine.Vector3.zero))
				return;
				
			// check bounds and collision
			Validation boundsValidation = GraphicUtils.checkBoundsAndCollisionYDirection(newPoint);
			if (!boundsValidation.isOK())
				return;
				
			// The point is stored before the minimum check, so a height that is too low is clamped
			// below. If the collision check later returns, the stored point stays but is not
			// drawn.
			this.xmodule.getObjectCoordinate().setHeightPoint(newPoint);
			
			// check distance between points
			Validation minHeightValidation = GraphicUtils.checkMinHeigthBounds(newPoint, this.xmodule.getObjectCoordinate().getStartingPoint().y);
			if (!minHeightValidation.isOK())
			{
				UnityEngine.Vector3 newMinPoint;
				// The first true toggle, in the order 10x10, 15x15, 20x20, picks the minimum.
				// Example: a constant of 30 with starting y 2 gives a clamp at y 5.
				if (StartupWizard.toggle10x10)
				{
					
					newMinPoint = new UnityEngine.Vector3(this.xmodule.getObjectCoordinate().getWidthPoint().x,
						this.xmodule.getObjectCoordinate().getStartingPoint().y + Configuration.MIN_HEIGHT_OF_XMODULE_CROSSWIRE / 10,
						this.xmodule.getObjectCoordinate().getWidthPoint().z);
				}
				else if (StartupWizard.toggle15x15)
				{
					
					newMinPoint = new UnityEngine.Vector3(this.xmodule.getObjectCoordinate().getWidthPoint().x,
						this.xmodule.getObjectCoordinate().getStartingPoint().y + Configuration.MIN_HEIGHT_OF_XMODULE_OEM / 10,
						this.xmodule.getObjectCoordinate().getWidthPoint().z);
				}
				else if (StartupWizard.toggle20x20)
				{
					
					newMinPoint = new UnityEngine.Vector3(this.xmodule.getObjectCoordinate().getWidthPoint().x,
						this.xmodule.getObjectCoordinate().getStartingPoint().y + Configuration.MIN_HEIGHT_OF_XMODULE_TRUSSWIRE / 10,
						this.xmodule.getObjectCoordinate().getWidthPoint().z);
				}
				else 
				{
					
					newMinPoint = new UnityEngine.Vector3(this.xmodule.getObjectCoordinate().getWidthPoint().x,
						this.xmodule.getObjectCoordinate().getStartingPoint().y + Configuration.MIN_HEIGHT_OF_XMODULE_TECHWIRE / 10,
						this.xmodule.getObjectCoordinate().getWidthPoint().z);
				}
				// If the clamped point touches a cube, it is raised a further 1, 2.5, 2.0 or 2.5
				// units, by toggle.
				if (GraphicUtils.checkNextToCube(this.xmodule.getObjectCoordinate().getStartingPoint(),
					this.xmodule.getObjectCoordinate().getWidthPoint(), newMinPoint, this.xmodule.getID()))
				{
					if (StartupWizard.toggle10x10)
						newMinPoint = new UnityEngine.Vector3(newMinPoint.x, newMinPoint.y + 1, newMinPoint.z);
					else if (StartupWizard.toggle15x15)
						newMinPoint = new UnityEngine.Vector3(newMinPoint.x, newMinPoint.y + 2.5f, newMinPoint.z);
					else if (StartupWizard.toggle20x20)
						newMinPoint = new UnityEngine.Vector3(newMinPoint.x, newMinPoint.y + 2.0f, newMinPoint.z);
					else
						newMinPoint = new UnityEngine.Vector3(newMinPoint.x, newMinPoint.y + 2.5f, newMinPoint.z);
				}
				// DO NOT DELETE - otherwise, the ghost will not be rendered.
				this.xmodule.getObjectCoordinate().setHeightPoint(newMinPoint);

				// Returning here skips drawing and the update of oldYPos, so the same y is checked
				// again on the next frame.
				return;
			}

			// check collision
			if (GraphicUtils.checkNextToCube(this.xmodule.getObjectCoordinate().getStartingPoint(),
				this.xmodule.getObjectCoordinate().getWidthPoint(), newPoint, this.xmodule.getID()))
			{
				return;
			}
				
			// it's okay now !
			RenderObjectCoordinate.instance.renderLines(this.xmodule.getObjectCoordinate());
			RenderCoordinateTextBox.renderCoordinateTextBox(xmodule.getObjectCoordinate().getStartingPoint(), xmodule.getObjectCoordinate().getWidthPoint(), xmodule.getObjectCoordinate().getHeightPoint());
			
			this.oldYPos = newPoint.y;
		}
	}
	
	private void OnMouseDrag() 
	{
		// Unlike width dragging, this drag has no ground-level check on the parent.
		if(this.xmodule.getConfiguration().getTopChildren().Count > 0) 
			return;
		if(GlobalAbstraction.instance.isBuilding())
			return;
		if(!this.isDragging)
		{
			if(this.dragDelay == -1)
			{
				// The first drag event only records the time. Example: a delay of 0.2 with a first
				// event at 3.0 means events before 3.2 are ignored.
				this.dragDelay = UnityEngine.Time.time;
				return;
			}
			if (UnityEngine.Time.time - this.dragDelay < Configuration.DRAG_DELAY_CONSTANT)
				return;
			this.resetDrag();
		}
		
		if(!this.isDragging)
		{
			GlobalAbstraction.instance.takeBuildingSemaphor();
			this.isDragging = true;
			showCoordinateTextBox = true;
		}
	}

	protected override string getTooltipText()
	{
		return Configuration.TOP_TOOLTIP;
	}
	
	protected Segment getSegment()
	{
		return this.xmodule.getTopSegment();
	}
	
	protected override void updateColors()
	{
		if(this.xmodule == null)
			return;
		this.getSegment().setColor(Configuration.FRAME_COLOR);
	}
}
