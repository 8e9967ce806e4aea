/*
 * Selection handler for a lower-left corner element: it repaints its material in the frame colour
 * and shows LOWER_LEFT_TOOLTIP.
 */
using UnityEngine;

public class LowerLeftCornerScript : AbstractSelectionScript {

	protected override void updateColors()
	{
		if (this.xmodule == null) 
		{
			return;
		}

		base.transform.GetComponent<Renderer>().material.color = Configuration.FRAME_COLOR;
	}

	protected override string getTooltipText()
	{
		return Configuration.LOWER_LEFT_TOOLTIP;
	}
}
