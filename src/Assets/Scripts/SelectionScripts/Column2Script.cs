/*
 * Selection handler for an XModule's second column segment: its mouse hooks are empty, its tooltip
 * is RIGHT_TOOLTIP, and updateColors repaints that segment in the frame colour.
 */
using UnityEngine;


public class Column2Script : AbstractSelectionScript {

	private Vector3 oldWorldCoordinate;

	void OnMouseUp ()
	{
		
	}
	
	void Update ()
	{
		
	}

	void OnMouseDrag ()
	{
		
	}

	protected override string getTooltipText()
	{
		return Configuration.RIGHT_TOOLTIP;
	}

	protected Segment getSegment()
	{
		return this.xmodule.getColumnSegment2();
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
