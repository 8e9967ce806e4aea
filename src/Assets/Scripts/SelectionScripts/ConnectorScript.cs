/*
 * Drags a connector that sits between two adjacent sub-modules of an XModule segment, and resizes
 * both modules so they meet at the connector. OnMouseDrag only arms the drag, after a hold delay.
 * Update then works on every frame while isDragging is set: it finds the connector, picks its
 * neighbouring modules and snaps the mouse to a new position. It rejects positions too near the
 * outer bounds or that give a module over its size limit, then rescales, moves and relabels both
 * modules. OnMouseUp stores the segment's connector positions in the configuration.
 */
using System;
using UnityEngine;

public class ConnectorScript : AbstractSelectionScript
{
	/// <summary>
	/// Set from the moment OnMouseDrag arms the drag until OnMouseUp; Update moves the connector
	/// only while it is true.
	/// </summary>
	private bool isDragging;
	/// <summary>
	/// Holds the Time.time of the first drag event of a press, or -1 when no press is pending. The
	/// drag starts only after Configuration.DRAG_DELAY_CONSTANT seconds of holding.
	/// </summary>
	private float dragDelay = -1f;
	/// <summary>
	/// The pair of neighbouring modules for a vertical connector, found once per drag and reused on
	/// later frames.
	/// </summary>
	private Module[] modules;
	private float oldYPos;
	/// <summary>
	/// The connector position accepted on the previous frame. It starts at the connector's own
	/// position and is the fallback whenever a new position is rejected.
	/// </summary>
	private Vector3 lastDragPosition;
	/// <summary>
	/// The segment that holds the dragged connector, found again on every dragging frame. OnMouseUp
	/// reads it to decide which connector list to store.
	/// </summary>
	private Segment segment;

	/// <summary>
	/// A release after a real drag commits the result. A release before the hold delay has run out
	/// only clears the pending delay, so the next press starts timing from zero.
	/// </summary>
	void OnMouseUp()
	{
		if (isDragging)
		{
			this.isDragging = false;
			GUI.enabled = false;
			// Dropping the cache makes the next drag look up the neighbouring modules again.
			this.modules = null;

			updateConnectorPosition();
			XSketchUtil.updateFlow();
		}
		else
		{
			resetDrag();
		}
	}

	/// <summary>
	/// Copies the dragged segment's current connector positions into the XModule configuration
	/// under the matching segment type. Only the one type check that matches writes anything; a
	/// segment of any other type writes nothing.
	/// </summary>
	private void updateConnectorPosition()
	{
		if (this.segment.getTypeOfSegment().Equals(XModule.BOTTOM_CONST))
		{
			this.xmodule.getConfiguration().setBottomConnectorPositions(this.xmodule.getBottomSegment().getConnectorPositions());
		}
		if (this.segment.getTypeOfSegment().Equals(XModule.TOP_CONST))
		{
			this.xmodule.getConfiguration().setTopConnectorPositions(this.xmodule.getTopSegment().getConnectorPositions());
		}
		if (this.segment.getTypeOfSegment().Equals(XModule.RIGHT_CONST))
		{
			this.xmodule.getConfiguration().setRightConnectorPositions(this.xmodule.getRightSegment().getConnectorPositions());
		}
		if (this.segment.getTypeOfSegment().Equals(XModule.LEFT_CONST))
		{
			this.xmodule.getConfiguration().setLeftConnectorPositions(this.xmodule.getLeftSegment().getConnectorPositions());
		}
		if (this.segment.getTypeOfSegment().Equals(XModule.COLUMN_CONST1))
		{
			this.xmodule.getConfiguration().setColumn1ConnectorPositions(this.xmodule.getColumnSegment1().getConnectorPositions());
		}
		if (this.segment.getTypeOfSegment().Equals(XModule.COLUMN_CONST2))
		{
			this.xmodule.getConfiguration().setColumn2ConnectorPositions(this.xmodule.getColumnSegment2().getConnectorPositions());
		}
	}

	void resetDrag()
	{
		this.dragDelay = -1;
	}

	void Update()
	{
		// All geometry changes happen here on each frame; OnMouseDrag only arms the drag.
		if (isDragging)
		{
			this.segment = XModuleUtils.findConnector (xmodule, base.transform.gameObject);

			// calculate index
			int index = -1;
			Connector connector = null;
			Connector[] connectors = this.segment.getConnectors ();
			// Linear search for the connector whose element is this GameObject. The first match
			// wins, and index stays -1 when nothing matches.
			for (int i = 0; i < connectors.Length; i++) 
			{
				if (connectors[i].getElement().gameObject.Equals(base.transform.gameObject))
				{
					index = i;
					connector = connectors[i];
					break;
				}
			}

			// find new position of sticky object
			if (connector.isConnectorHorizontal() == false)
			{
				// Vertical connector: module1 gives the lower outer bound and module2 the upper
				// one, as the bounds below show.
				if (index != -1) 
				{
					if (this.modules == null)
					{
						// The lookup runs once per drag and its result is cached. A null result
						// ends this frame, and the lookup runs again on the next frame.
						this.modules = XModuleUtils.findClosestModules(this.segment, connector);
						
						if (modules == null)
						{
							return;
						}
					}
					Module module1 = modules[0];
					Module module2 = modules[1];
					
					if (module1 == null || module2 == null) 
					{
						return;
					}
					// find new cord for connector
					
					Vector3 oldPos = this.lastDragPosition;
					// A point 10 units straight above the last position is passed together with it
					// to findSnappedYPosition.
					Vector3 oldPosAbove = new Vector3(oldPos.x, oldPos.y + 10.0f, oldPos.z);
					
					Vector3 newPos = findStartingPointY(oldPos, oldPosAbove);
					
					float newPosY;
					
					// 0.2 is added to the snapped y. With the 10x10 or 20x20 toggle the sum is
					// kept as it is; otherwise it is rounded. The whole vector is rounded
					// afterwards in either case.
					if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
						newPosY = newPos.y + 0.2f;
					} else {
						newPosY = GraphicUtils.round(newPos.y + 0.2f);
					}
					
					newPos = GraphicUtils.round(new Vector3(newPos.x, newPosY, newPos.z));
					
					// These are the outer limits of the pair, from each centre y plus or minus
					// half its y scale. For example, module1 with centre 1 and scale 2 gives 0,
					// and module2 with centre 4 and scale 2 gives 5.
					float upperModuleBounds = GraphicUtils.round(module2.getElement().transform.position.y + module2.getElement().transform.localScale.y/2);
					float lowerModuleBounds = GraphicUtils.round(module1.getElement().transform.position.y - module1.getElement().transform.localScale.y/2);
					
					// Each module must keep at least 1 unit of height. A position closer than that
					// to either bound falls back to the last accepted one, so bounds of 0 and 5
					// allow y from 1 to 4.
					if (newPos.y < lowerModuleBounds + 1.0f) {
						newPos = lastDragPosition;
					}
					
					if (newPos.y > upperModuleBounds - 1.0f) {
						newPos = lastDragPosition;
					}
					
					
					// find new height of segments
					
					// first calculate differense between seg_pos_i and seg_pos_new
					Vector3 seg_diff_pos = GraphicUtils.round(newPos - lastDragPosition);
					
					// Now update seg pos with the diff
					Vector3 new_seg_pos = GraphicUtils.round(base.transform.position + seg_diff_pos);
					
					// Only the step since the last frame is added to the connector's own position.
					// Because lastDragPosition follows transform.position, a rejected newPos gives
					// a zero step. Each toggle then multiplies both resulting heights by 10 and
					// compares them with its own largest-module-size constant, keeping the last
					// position if either is over the limit.
					if (StartupWizard.toggle10x10) {
						if (GraphicUtils.round(new_seg_pos.y - lowerModuleBounds)*10 > Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE 
							|| GraphicUtils.round(upperModuleBounds - new_seg_pos.y)*10 > Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE) {
							new_seg_pos = lastDragPosition;
						}
					} else if (StartupWizard.toggle15x15) {
						if (GraphicUtils.round(new_seg_pos.y - lowerModuleBounds)*10 > Configuration.OEM_LARGEST_MODULE_SIZE 
							|| GraphicUtils.round(upperModuleBounds - new_seg_pos.y)*10 > Configuration.OEM_LARGEST_MODULE_SIZE) {
							new_seg_pos = lastDragPosition;
						}
					} else if (StartupWizard.toggle20x20) {
						if (GraphicUtils.round(new_seg_pos.y - lowerModuleBounds)*10 > Configuration.CROSSWIRE_LARGEST_MODULE_SIZE 
							|| GraphicUtils.round(upperModuleBounds - new_seg_pos.y)*10 > Configuration.CROSSWIRE_LARGEST_MODULE_SIZE) {
							new_seg_pos = lastDragPosition;
						}
					} else if (StartupWizard.toggle25x25) {
						if (GraphicUtils.round(new_seg_pos.y - lowerModuleBounds)*10 > Configuration.TECHWIRE_LARGEST_MODULE_SIZE 
							|| GraphicUtils.round(upperModuleBounds - new_seg_pos.y)*10 > Configuration.TECHWIRE_LARGEST_MODULE_SIZE) {
							new_seg_pos = lastDragPosition;
						}
					}
					
					// Commits the connector move and keeps it as the fallback for the next frame.
					base.transform.position = new_seg_pos;
					this.lastDragPosition = new_seg_pos;
					
					// now calculate new heights
					float newModule1Height;
					float newModule2Height;
					
					// Each module height is the distance from the connector to its outer bound. It
					// is rounded for 10x10 and 20x20, and floored with floorX15 or floorX25
					// otherwise. With bounds 0 and 5 and the connector at 3, module1 gets 3 and
					// module2 gets 2.
					if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) 
					{
						newModule1Height = GraphicUtils.round(new_seg_pos.y - lowerModuleBounds);
						newModule2Height = GraphicUtils.round(upperModuleBounds - new_seg_pos.y);
					}
					else if (StartupWizard.toggle15x15)
					{
						newModule1Height = GraphicUtils.floorX15(new_seg_pos.y - lowerModuleBounds);
						newModule2Height = GraphicUtils.floorX15(upperModuleBounds - new_seg_pos.y);
					}
					else
					{
						newModule1Height = GraphicUtils.floorX25(new_seg_pos.y - lowerModuleBounds);
						newModule2Height = GraphicUtils.floorX25(upperModuleBounds - new_seg_pos.y);
					}
					
					
					// Only the y scale changes; the x and z scales are kept.
					Vector3 newModule1Scale = GraphicUtils.round(new Vector3(module1.getElement().transform.localScale.x, newModule1Height, module1.getElement().transform.localScale.z));
					Vector3 newModule2Scale = GraphicUtils.round(new Vector3(module2.getElement().transform.localScale.x, newModule2Height, module2.getElement().transform.localScale.z));
					
					// now calculate new positions
					Vector3 newModule1Pos;
					Vector3 newModule2Pos;
					
					// Each module is centred in its new span: module1 at 0 + 3/2 = 1.5 and module2
					// at 5 - 2/2 = 4 in the example, so both still touch their outer bound and
					// meet at the connector. Rounding is skipped for 15x15 and when no toggle is
					// set.
					if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25) 
					{
						newModule1Pos = GraphicUtils.round(new Vector3(module1.getElement().transform.position.x, lowerModuleBounds + newModule1Height/2, module1.getElement().transform.position.z));
						newModule2Pos = GraphicUtils.round(new Vector3(module2.getElement().transform.position.x, upperModuleBounds - newModule2Height/2, module2.getElement().transform.position.z));
					}
					else
					{
						newModule1Pos = new Vector3(module1.getElement().transform.position.x, lowerModuleBounds + newModule1Height/2, module1.getElement().transform.position.z);
						newModule2Pos = new Vector3(module2.getElement().transform.position.x, upperModuleBounds - newModule2Height/2, module2.getElement().transform.position.z);
					}
					
					module1.getElement().transform.localScale = newModule1Scale;
					module1.getElement().transform.position = newModule1Pos;
					
					module2.getElement().transform.localScale = newModule2Scale;
					module2.getElement().transform.position = newModule2Pos;
					
					// now update all children.
					
					for (int i = 0; i < module1.getElement().transform.childCount; i++)
					{
						// Destroy takes effect at the end of the frame, so childCount stays fixed
						// during this loop and every existing child is removed before new ones are
						// built.
						Destroy(module1.getElement().transform.GetChild(i).gameObject);
					}
					
					for (int i = 0; i < module2.getElement().transform.childCount; i++)
					{
						Destroy(module2.getElement().transform.GetChild(i).gameObject);
					}
					
					// The dimension objects are rebuilt for the new scale, using RIGHT_CONST in
					// the vertical case.
					GraphicUtils.createDimensionsOnGameObject(module1.getElement().gameObject, newModule1Scale, XModule.RIGHT_CONST);
					GraphicUtils.createDimensionsOnGameObject(module2.getElement().gameObject, newModule2Scale, XModule.RIGHT_CONST);
				}
			}
			else
			{
				// the connector is horizontal
				if (index != -1)
				{
					// Horizontal connector: lastPosition is the fallback for every rejection
					// below.
					Vector3 lastPosition = lastDragPosition;
					// This is the starting point's x minus the width point's x. Zero means both
					// points share x, and the connector then moves along z in the other branch.
					float currentDistanceFromZeroX = this.xmodule.getObjectCoordinate().getStartingPoint().x - this.xmodule.getObjectCoordinate().getWidthPoint().x;
					
					if (currentDistanceFromZeroX != 0)
					{
						// find the modules X coordinates
						Module[] closestModules = XModuleUtils.findClosestHorizontalModules(this.segment, connector, true);
						if (closestModules == null)
						{
							return;
						}
						
						Module module1 = closestModules[1];
						Module module2 = closestModules[0];
						
						if (module1 == null || module2 == null) 
						{
							Debug.Log ("Crap");
							return;
						}
						// find new cord for connector
						Vector3 newPositionInPlane = GraphicUtils.findPositionOnFakePlane(xmodule.getObjectCoordinate(),Input.mousePosition);
						// find oldposition
						
						Vector3 oldPos = lastDragPosition;
						
						//X POSITION
						Vector3 newPos = new Vector3 (newPositionInPlane.x, oldPos.y, oldPos.z);
						
						// Only x follows the mouse as projected onto the module's plane; y and z
						// stay at the last position. The snapped x gets a 0.1 offset, and the
						// result is rounded for 10x10, 20x20 and 25x25.
						Vector3 snappedPos = GraphicUtils.snapX(newPos);
						Vector3 finalPos;
						
						if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25) 
							finalPos = GraphicUtils.round(new Vector3(snappedPos.x + 0.1f, snappedPos.y, snappedPos.z));
						else
							finalPos = new Vector3(snappedPos.x + 0.1f, snappedPos.y, snappedPos.z);
						
						// lowerConnectorBound is module1's right edge and upperConnectorBound is
						// module2's left edge. For example, module1 with centre 4 and x scale 2
						// gives 5, and module2 with centre 1 and x scale 2 gives 0.
						float lowerConnectorBound = GraphicUtils.round(module1.getElement().transform.position.x + module1.getElement().transform.localScale.x/2.0f);
						float upperConnectorBound = GraphicUtils.round(module2.getElement().transform.position.x - module2.getElement().transform.localScale.x/ 2.0f);
						
						// The connector must stay at least 1 unit above upperConnectorBound and no
						// further than lowerConnectorBound, so 0 and 5 allow x from 1 to 5. The
						// size-limit checks follow the vertical case, except that the 10x10 branch
						// uses Mathf.Round.
						if (finalPos.x < upperConnectorBound + 1.0f || finalPos.x > lowerConnectorBound) {
							finalPos = lastPosition;
						}
						if (StartupWizard.toggle10x10) {
							if (Mathf.Round(finalPos.x - upperConnectorBound)*10 > Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE 
								|| Mathf.Round(lowerConnectorBound - finalPos.x)*10 > Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						} else if (StartupWizard.toggle15x15) {
							if (GraphicUtils.round(finalPos.x - upperConnectorBound)*10 > Configuration.OEM_LARGEST_MODULE_SIZE 
								|| GraphicUtils.round(lowerConnectorBound - finalPos.x)*10 > Configuration.OEM_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						} else if (StartupWizard.toggle20x20) {
							if (GraphicUtils.round(finalPos.x - upperConnectorBound)*10 > Configuration.CROSSWIRE_LARGEST_MODULE_SIZE 
								|| GraphicUtils.round(lowerConnectorBound - finalPos.x)*10 > Configuration.CROSSWIRE_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						} else if (StartupWizard.toggle25x25) {
							if (GraphicUtils.round(finalPos.x - upperConnectorBound)*10 > Configuration.TECHWIRE_LARGEST_MODULE_SIZE 
								|| GraphicUtils.round(lowerConnectorBound - finalPos.x)*10 > Configuration.TECHWIRE_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						}
						
						base.transform.position = finalPos;
						lastDragPosition = finalPos;
						
						// now update the modules
						
						float newHeight1;
						float newHeight2;
						
						// For the spans, floor is applied on the module1 side and ceil on the
						// module2 side, which absorbs the 0.1 offset. For example, x 3.1 between 0
						// and 5 gives floor(3.1) = 3 and ceil(1.9) = 2. 15x15 and the remaining
						// cases use the X15 and X25 floor and ceil helpers.
						if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) 
						{
							newHeight1 = Mathf.Floor(finalPos.x - upperConnectorBound);
							newHeight2 = Mathf.Ceil(lowerConnectorBound - finalPos.x);
						}
						else if (StartupWizard.toggle15x15) 
						{
							newHeight1 = GraphicUtils.floorX15(finalPos.x - upperConnectorBound);
							newHeight2 = GraphicUtils.ceilX15(lowerConnectorBound - GraphicUtils.round(finalPos.x));
						}
						else
						{
							newHeight1 = GraphicUtils.floorX25(finalPos.x - upperConnectorBound);
							newHeight2 = GraphicUtils.ceilX25(lowerConnectorBound - GraphicUtils.round(finalPos.x));
						}
						
						// The new size goes into the x scale; the y and z scales are kept.
						Vector3 newScale1 = GraphicUtils.round(new Vector3(newHeight1, module1.getElement().transform.localScale.y, module1.getElement().transform.localScale.z));
						Vector3 newScale2 = GraphicUtils.round(new Vector3(newHeight2, module2.getElement().transform.localScale.y, module2.getElement().transform.localScale.z));
						Vector3 newPos1;
						Vector3 newPos2;
						
						// module1 is laid out from upperConnectorBound and module2 back from
						// lowerConnectorBound, giving 0 + 3/2 = 1.5 and 5 - 2/2 = 4 in the
						// example.
						if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25)
						{
							newPos1 = GraphicUtils.round(new Vector3(upperConnectorBound + newHeight1/2, module1.getElement().transform.position.y, module1.getElement().transform.position.z));
							newPos2 = GraphicUtils.round(new Vector3(lowerConnectorBound - newHeight2/2, module2.getElement().transform.position.y, module2.getElement().transform.position.z));
						}
						else
						{
							newPos1 = new Vector3(upperConnectorBound + newHeight1/2, module1.getElement().transform.position.y, module1.getElement().transform.position.z);
							newPos2 = new Vector3(lowerConnectorBound - newHeight2/2, module2.getElement().transform.position.y, module2.getElement().transform.position.z);
						}
						
						module1.getElement().transform.localScale = newScale1;
						module1.getElement().transform.position = newPos1;
						
						module2.getElement().transform.localScale = newScale2;
						module2.getElement().transform.position = newPos2;
						
						// now update all children.
						
						for (int i = 0; i < module1.getElement().transform.childCount; i++)
						{
							Destroy(module1.getElement().transform.GetChild(i).gameObject);
						}
						
						for (int i = 0; i < module2.getElement().transform.childCount; i++)
						{
							Destroy(module2.getElement().transform.GetChild(i).gameObject);
						}
						
						// The dimensions are rebuilt with BOTTOM_CONST in the horizontal case.
						GraphicUtils.createDimensionsOnGameObject(module1.getElement().gameObject, newScale1, XModule.BOTTOM_CONST);
						GraphicUtils.createDimensionsOnGameObject(module2.getElement().gameObject, newScale2, XModule.BOTTOM_CONST);
					}
					else
					{
						// X = 0, lets break the rule and move the stuff.				
						Module[] closestModules = XModuleUtils.findClosestHorizontalModules(this.segment, connector, false);
						
						// The same lookup with the flag set to false, used when the starting and
						// width points share x.
						if (closestModules == null) {
							return;
						}
						
						Module module1 = closestModules[0];
						Module module2 = closestModules[1];
						
						if (module1 == null || module2 == null) {
							return;
						}
						
						// The modules are ordered so that module1 has the larger z; the bounds and
						// heights below depend on this order.
						if (module1.getElement().transform.position.z < module2.getElement().transform.position.z) {
							// swap the modules around, since z axis is handled differently
							Module tmp = module2;
							module2 = module1;
							module1 = tmp;
						}
						
						Vector3 newPositionInPlane = GraphicUtils.findPositionOnFakePlane(xmodule.getObjectCoordinate(),Input.mousePosition);
						
						// find new cord for connector
						Vector3 oldPos = lastDragPosition;
						
						// Only z follows the mouse here. It is snapped with snapZ and rounded,
						// with no 0.1 offset.
						Vector3 newPos = GraphicUtils.round(new Vector3 (oldPos.x, oldPos.y, newPositionInPlane.z));
						
						Vector3 snappedPos = GraphicUtils.snapZ(newPos);
						Vector3 finalPos = GraphicUtils.round(new Vector3(snappedPos.x, snappedPos.y, snappedPos.z));
						
						// Extents along z are taken from each element's x scale.
						// lowerConnectorBound is module1's far edge and upperConnectorBound is
						// module2's near edge. For example, centres at z 4 and z 1, each with x
						// scale 2, give 5 and 0.
						float lowerConnectorBound = GraphicUtils.round(module1.getElement().transform.position.z + module1.getElement().transform.localScale.x/2.0f);
						float upperConnectorBound = GraphicUtils.round(module2.getElement().transform.position.z - module2.getElement().transform.localScale.x/ 2.0f);
						
						// Unlike the x case, the 1-unit margin applies at both ends, so bounds of
						// 5 and 0 let the connector sit from z 1 to 4.
						if (finalPos.z < upperConnectorBound + 1.0f || finalPos.z > lowerConnectorBound -1.0f) {
							finalPos = lastPosition;
						}
						
						if (StartupWizard.toggle10x10) {
							if (GraphicUtils.round(finalPos.z - upperConnectorBound)*10 > Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE 
								|| GraphicUtils.round(lowerConnectorBound - finalPos.z)*10 > Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						} else if (StartupWizard.toggle15x15) {
							if (GraphicUtils.round(finalPos.z - upperConnectorBound)*10 > Configuration.OEM_LARGEST_MODULE_SIZE 
								|| GraphicUtils.round(lowerConnectorBound - finalPos.z)*10 > Configuration.OEM_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						} else if (StartupWizard.toggle20x20) {
							if (GraphicUtils.round(finalPos.z - upperConnectorBound)*10 > Configuration.CROSSWIRE_LARGEST_MODULE_SIZE 
								|| GraphicUtils.round(lowerConnectorBound - finalPos.z)*10 > Configuration.CROSSWIRE_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						} else if (StartupWizard.toggle25x25) {
							if (GraphicUtils.round(finalPos.z - upperConnectorBound)*10 > Configuration.TECHWIRE_LARGEST_MODULE_SIZE 
								|| GraphicUtils.round(lowerConnectorBound - finalPos.z)*10 > Configuration.TECHWIRE_LARGEST_MODULE_SIZE) {
								finalPos = lastPosition;
							}
						}
						
						base.transform.position = finalPos;
						lastDragPosition = finalPos;
						
						// now update the modules
						
						float newHeight1;
						float newHeight2;
						
						// module1 now spans from the connector to lowerConnectorBound, and module2
						// spans from upperConnectorBound to the connector. With the connector at z
						// 3 the spans are 2 and 3, centred at 4 and 1.5.
						if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) 
						{
							newHeight1 = GraphicUtils.round(lowerConnectorBound - finalPos.z);
							newHeight2 = GraphicUtils.round(finalPos.z - upperConnectorBound);
						}
						else if (StartupWizard.toggle15x15) 
						{
							newHeight1 = GraphicUtils.floorX15(lowerConnectorBound - finalPos.z);
							newHeight2 = GraphicUtils.floorX15(finalPos.z - upperConnectorBound);
						}
						else
						{
							newHeight1 = GraphicUtils.floorX25(lowerConnectorBound - GraphicUtils.round(finalPos.z));
							newHeight2 = GraphicUtils.floorX25(finalPos.z - upperConnectorBound);
						}
						
						Vector3 newScale1 = GraphicUtils.round(new Vector3(newHeight1, module1.getElement().transform.localScale.y, module1.getElement().transform.localScale.z));
						Vector3 newScale2 = GraphicUtils.round(new Vector3(newHeight2, module2.getElement().transform.localScale.y, module2.getElement().transform.localScale.z));
						Vector3 newPos1;
						Vector3 newPos2;
						
						if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25) 
						{
							newPos1 = GraphicUtils.round(new Vector3(module1.getElement().transform.position.x, module1.getElement().transform.position.y, lowerConnectorBound - newHeight1/2));
							newPos2 = GraphicUtils.round(new Vector3(module2.getElement().transform.position.x, module2.getElement().transform.position.y, upperConnectorBound + newHeight2/2));
						}
						else
						{
							newPos1 = new Vector3(module1.getElement().transform.position.x, module1.getElement().transform.position.y, lowerConnectorBound - newHeight1/2);
							newPos2 = new Vector3(module2.getElement().transform.position.x, module2.getElement().transform.position.y, upperConnectorBound + newHeight2/2);
						}
						
						module1.getElement().transform.localScale = newScale1;
						module1.getElement().transform.position = newPos1;
						
						module2.getElement().transform.localScale = newScale2;
						module2.getElement().transform.position = newPos2;
						
						// now update all children.
						
						for (int i = 0; i < module1.getElement().transform.childCount; i++)
						{
							Destroy(module1.getElement().transform.GetChild(i).gameObject);
						}
						
						for (int i = 0; i < module2.getElement().transform.childCount; i++)
						{
							Destroy(module2.getElement().transform.GetChild(i).gameObject);
						}
						
						// Each element is turned -90 degrees about the vertical axis through the
						// module's starting point while its dimensions are created, then turned
						// back by 90 degrees.
						module1.getElement().transform.RotateAround (this.xmodule.getObjectCoordinate().getStartingPoint(), Vector3.up, -90.0f);
						GraphicUtils.createDimensionsOnGameObject(module1.getElement().gameObject, newScale1, XModule.BOTTOM_CONST);
						module1.getElement().transform.RotateAround (this.xmodule.getObjectCoordinate().getStartingPoint(), Vector3.up, 90.0f);
						
						module2.getElement().transform.RotateAround (this.xmodule.getObjectCoordinate().getStartingPoint(), Vector3.up, -90.0f);
						GraphicUtils.createDimensionsOnGameObject(module2.getElement().gameObject, newScale2, XModule.BOTTOM_CONST);
						module2.getElement().transform.RotateAround (this.xmodule.getObjectCoordinate().getStartingPoint(), Vector3.up, 90.0f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Passes both points to GraphicUtils.findSnappedYPosition.
	/// </summary>
	public Vector3 findStartingPointY(Vector3 oldPos, Vector3 newPos)
	{
		return GraphicUtils.findSnappedYPosition(oldPos, newPos);
	}

	/// <summary>
	/// The first event of a press stores the time and returns. Later events return until
	/// DRAG_DELAY_CONSTANT seconds have passed; then the delay is cleared and the current position
	/// becomes lastDragPosition. Once the drag is armed this method does nothing more.
	/// </summary>
	void OnMouseDrag()
	{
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
			resetDrag();
		}

		if (!isDragging)
		{			
			this.lastDragPosition = base.transform.position;
			this.isDragging = true;
		}

	}
	protected override void updateColors()
	{
		// not implemented
	}

	/// <summary>
	/// Connectors show no tooltip.
	/// </summary>
	protected override string getTooltipText()
	{
		return null;
	}
}
