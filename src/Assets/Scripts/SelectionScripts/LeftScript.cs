/*
 * Drags the left edge of a grounded XModule to move its starting point, while the width point
 * stays fixed. OnMouseDrag arms the drag, takes the building semaphore and shows the coordinate
 * text box. Update then projects the mouse onto the module's plane on each frame. It applies the
 * snapped point only if it passes the bounds, collision, minimum-width and side checks. OnMouseUp
 * releases the semaphore, clears the stored connector positions and refreshes the flow.
 */
using System;
using UnityEngine;

public class LeftScript : AbstractSelectionScript
{
	private bool isDragging;
	/// <summary>
	/// The last raw plane point that was accepted. Update skips its work while the mouse still maps
	/// to this same point.
	/// </summary>
	private Vector3 oldWorldCoordinate;
	
	void OnMouseUp ()
	{
		if (!isDragging) return;
		RenderObjectCoordinate.instance.clearLines();
		this.isDragging = false;
		
		this.showCoordinateTextBox = false;
		
		oldWorldCoordinate = Vector3.zero;
		
		GlobalAbstraction.instance.releaseBuildingSemaphor();
		
		// The stored connector positions are dropped because the module's width may have changed.
		this.xmodule.getConfiguration().clearConnectorPositions();
		
		XSketchUtil.updateFlow();
		
		updateColors();
	}

	void Update ()
	{
		if (isDragging)
		{
			Vector3 newPositionInPlane = GraphicUtils.findPositionOnFakePlane(xmodule.getObjectCoordinate(), Input.mousePosition);
			
			
			if (!oldWorldCoordinate.Equals(newPositionInPlane))
			{
				// y is forced to 0 before snapping, so the starting point stays on the ground.
				Vector3 snappedPos = GraphicUtils.snap3D(new Vector3(newPositionInPlane.x, 0.0f, newPositionInPlane.z));

				Validation boundsValidation = GraphicUtils.checkBoundsAndCollisionAtStartingPoint(this.scene, this.xmodule.getObjectCoordinate(), 
				                                                                                snappedPos,
				                                                                                this.xmodule.getID(),
				                                                                                null);
				if (!boundsValidation.isOK())
				{
					return;
				}

				Validation minWidthValidation = GraphicUtils.checkMinWidthBounds(snappedPos, this.xmodule.getObjectCoordinate().getWidthPoint());

				if (!minWidthValidation.isOK())
				{
					return;
				}

				// Any failed check leaves the starting point unchanged and leaves
				// oldWorldCoordinate unset, so the same point is checked again on the next frame.
				if (!this.isLegalPosition(snappedPos, this.xmodule.getObjectCoordinate()))
				{
					return;
				}


				this.xmodule.getObjectCoordinate().setStartingPoint(snappedPos);
				RenderObjectCoordinate.instance.renderLines(xmodule.getObjectCoordinate());
				RenderCoordinateTextBox.renderCoordinateTextBox(this.xmodule.getObjectCoordinate().getStartingPoint(), 
				                                                this.xmodule.getObjectCoordinate().getWidthPoint(), 
				                                                this.xmodule.getObjectCoordinate().getHeightPoint());
				this.oldWorldCoordinate = newPositionInPlane;
			}
		}
	}
	
	void OnMouseDrag ()
	{
		// Only a module whose parent is at or below y 0, and which carries no top children, can be
		// resized this way.
		if (xmodule.getParent().transform.position.y > 0.0f)
		{
			return;
		}
		
		// non conservative 4 meter fix
		if (this.xmodule.getConfiguration().getTopChildren().Count > 0)
		{
			return;
		}
		
		if (GlobalAbstraction.instance.isBuilding())
		{
			return;
		}
		if (!isDragging)
		{
			// The semaphore is taken once when the drag starts and is released in OnMouseUp.
			GlobalAbstraction.instance.takeBuildingSemaphor();
			isDragging = true;
			
			this.showCoordinateTextBox = true;
		}
	}
	
	
	
	protected override string getTooltipText()
	{
		return Configuration.LEFT_TOOLTIP;
	}

	protected Segment getSegment()
	{
		return this.xmodule.getLeftSegment();
	}

	/// <summary>
	/// Keeps the new starting point on the same side of the width point as before. The side is
	/// judged on x, or on z when both points share x. For example, a start at x 0 and a width point
	/// at x 5 accept a new x below 5 only. If the two points match in both x and z, every position
	/// is refused.
	/// </summary>
	public bool isLegalPosition(Vector3 newStartingPoint, ObjectCoordinate objectCoordinate)
	{
		float distanceOld = objectCoordinate.getWidthPoint().x - objectCoordinate.getStartingPoint().x;

		if (distanceOld > 0.0f)
		{
			return newStartingPoint.x < objectCoordinate.getWidthPoint().x;
		}
		else if (distanceOld < 0.0f)
		{
			return newStartingPoint.x > objectCoordinate.getWidthPoint().x;
		}
		else
		{
			float distanceOldZ = objectCoordinate.getWidthPoint().z - objectCoordinate.getStartingPoint().z;

			if (distanceOldZ > 0.0f)
			{
				return newStartingPoint.z < objectCoordinate.getWidthPoint().z;
			}
			else if (distanceOldZ < 0.0f)
			{
				return newStartingPoint.z > objectCoordinate.getWidthPoint().z;
			}
			else
			{
				return false;
			}
		}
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
