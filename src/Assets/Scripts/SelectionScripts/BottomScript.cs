/*
 * Moves a whole XModule across the ground when its bottom segment is dragged. OnMouseDrag waits
 * out a hold delay, then follows the snapped mouse point on the XZ plane. It shifts the module's
 * parent by each step, but refuses steps that leave the scene collider's bounds or collide with
 * another XModule. OnMouseUp writes the final parent position into the module's coordinate and
 * refreshes the flow.
 */
using UnityEngine;

public class BottomScript : AbstractSelectionScript
{
	private bool isDragging;
	/// <summary>
	/// Holds -1 while no press is being timed; otherwise it holds the Time.time of the first drag
	/// event.
	/// </summary>
	private float dragDelay = -1f;
	private Vector3 lastPosition;
	private Vector3 currentPosition;
	private Vector3 diff;
	private Vector3 newPosition;

	private CollissionPair[] collissionsBeforeMove;

	void OnMouseUp ()
	{
		if (isDragging)
		{
			isDragging = false;

			// Nothing moved, so the coordinate and the flow are left as they are.
			if (this.xmodule.getObjectCoordinate().getStartingPoint().Equals(base.transform.parent.position))
			{
				return;
			}
			this.xmodule.getObjectCoordinate().translate(base.transform.parent.position);
			XSketchUtil.updateFlow();
		}
		else 
		{		
			if (GlobalAbstraction.instance.isBuilding())
			{
				return;
			}
			this.dragDelay = -1;
		}
	}

	void OnMouseDrag ()
	{
		if (GlobalAbstraction.instance.isBuilding())
		{
			return;
		}
		// A module that carries top children, or whose lower right cube is off the ground, cannot
		// be dragged.
		if (this.xmodule.getConfiguration().getTopChildren().Count > 0 || !GraphicUtils.isGameObjectOnTheGround(this.xmodule.getLowerRightCube().getElement()))
		{
			return;
		}
		
		if (!isDragging)
		{
			if (this.dragDelay == -1)
			{
				this.dragDelay = Time.time;
				return;
			}
			
			if ((Time.time - this.dragDelay) < Configuration.DRAG_DELAY_CONSTANT)
			{
				return;
			}
			this.dragDelay = -1;
		}
		if (!isDragging)
		{
			isDragging = true;
			this.lastPosition = this.findStartingPoint ();
		}
		else
		{
			// lastPosition advances only on an accepted step. After a rejection the next diff is
			// measured from the last accepted mouse point, so the module catches up once the way
			// is clear.
			this.currentPosition = this.findStartingPoint ();
			this.diff = this.currentPosition - this.lastPosition;
			this.newPosition = base.transform.parent.position + this.diff;

			// Both the new parent position and the shifted lower right cube must stay inside the
			// scene collider's bounds after being moved to scene level.
			if(!scene.GetComponent<Collider>().bounds.Contains(GraphicUtils.movePointToSceneLevel(this.newPosition)) || 
			   !scene.GetComponent<Collider>().bounds.Contains(GraphicUtils.movePointToSceneLevel(this.xmodule.getLowerRightCube().getElement().transform.position + this.diff))  ) {
				return;
			}
			
			ObjectCoordinate coordinate = ObjectCoordinate.translate(
				this.xmodule.getObjectCoordinate().getStartingPoint(),
				this.xmodule.getObjectCoordinate().getWidthPoint(),
				this.xmodule.getObjectCoordinate().getHeightPoint(),
				this.newPosition);
			
			// The module's own ID is left out of the collision test.
			bool isColliding = CollissionDetector.isCollidingWithXModules(coordinate.getStartingPoint(), coordinate.getWidthPoint(), this.xmodule.getID(), null);

			if (isColliding)
			{
				return;
			}
			
			base.transform.parent.position = this.newPosition;
			
			this.lastPosition = this.currentPosition;
		}
	}

	public Vector3 findStartingPoint ()
	{
		return GraphicUtils.snap3D(GraphicUtils.findXZMousePositionOnSceneThroughAllObjects(Input.mousePosition));
	}



	protected override string getTooltipText()
	{
		return Configuration.BOTTOM_TOOLTIP;
	}

	protected Segment getSegment()
	{
		return this.xmodule.getBottomSegment();
	}

	protected override void updateColors()
	{
		if (this.xmodule == null) 
		{
			return;
		}

		this.getSegment().setColor(Configuration.FRAME_COLOR);
	}
}
