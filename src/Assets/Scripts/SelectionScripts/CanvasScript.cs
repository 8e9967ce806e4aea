/*
 * Lets the user toggle the selection of an XModule through its canvas, and ignores input while
 * building or outside sketch mode. Hovering shows a steady selection colour on the selected
 * module's canvas and the pulsing highlight on any other canvas. selectXModule updates the
 * selection in GlobalAbstraction and then recolours each module whose state changed.
 */
using UnityEngine;

/// <summary>
/// CanvasScript handles user interaction with the canvas elements of an XModule. Clicking
/// a canvas in sketch mode selects its XModule, or deselects it when it is already selected.
/// </summary>
public class CanvasScript : AbstractSelectionScript
{
    private void OnMouseDown()
    {
        if (GlobalAbstraction.instance.isBuilding() || !GlobalAbstraction.instance.isSketchMode())
        {
            return;
        }
        
        if(Input.GetMouseButton(Configuration.LEFT_MOUSE_BUTTON))
		{
		    selectXModule();
		}
    }

    private void OnMouseOver()
    {
        if (GlobalAbstraction.instance.isBuilding() || !GlobalAbstraction.instance.isSketchMode())
        {
            return;
        }

		if (GlobalAbstraction.instance.getSelectedObject() != null) 
		{		  
			// The parent object's name is the XModule ID, so this tests whether the hovered canvas
			// belongs to the selected module.
			if(GlobalAbstraction.instance.getSelectedObject().getID().Equals(transform.parent.transform.name))
			{
				transform.GetComponent<Renderer>().material.color = Configuration.SELECTION_COLOR;
			}
			else
			{
				transform.GetComponent<Renderer>().material.color = Color.Lerp (Configuration.HIGHLIGHT_COLOR1, Configuration.HIGHLIGHT_COLOR2, Mathf.PingPong (Time.time * 2, 1));
			}
		} 
		else
		{
			transform.GetComponent<Renderer>().material.color = Color.Lerp (Configuration.HIGHLIGHT_COLOR1, Configuration.HIGHLIGHT_COLOR2, Mathf.PingPong (Time.time * 2, 1));
        }

        showTooltipBox = true;
    }
	
	public void selectXModule()
	{
		// Clicking the module that is already selected deselects it. Its colours are refreshed
		// after the clear so they stop showing the selection colour.
		if(GlobalAbstraction.instance.getSelectedObject() != null && 
		   GlobalAbstraction.instance.getSelectedObject().getID().Equals(transform.parent.transform.name))
		{
				XModule prevXModule = GlobalAbstraction.instance.getSelectedObject();
				GlobalAbstraction.instance.clearSelectedObject();
				
				XModuleUtils.refreshColors(prevXModule);
				return;
		}
			
		// The previous selection is saved before setSelectedObject replaces it, so its colours can
		// be turned back afterwards.
		XModule xmodulePrevSelected = null;
		if(GlobalAbstraction.instance.getSelectedObject() != null)
		{
			xmodulePrevSelected = GlobalAbstraction.instance.getSelectedObject();
		}
			
		GlobalAbstraction.instance.setSelectedObject(transform.parent.transform.name);
		XModule xmoduleSelected = GlobalAbstraction.instance.getSelectedObject();
		
		// The new module is refreshed to show the selection and the old one to drop it. With
		// nothing selected before, only the new one changes.
		XModuleUtils.refreshColors(xmoduleSelected);

		if(xmodulePrevSelected != null)
		{
			XModuleUtils.refreshColors(xmodulePrevSelected);
		}
	}

    protected override void updateColors()
    {
        // If Start has not run yet, or the lookup found no module, the colour is left as it is.
        if (xmodule == null)
        {
            return;
        }

        if (GlobalAbstraction.instance.isSelected(xmodule.getID()))
        {
            transform.GetComponent<Renderer>().material.color = Configuration.SELECTION_COLOR;
            return;
        }

        // Any module that is not selected gets the plain canvas colour, including after being
        // deselected.
        transform.GetComponent<Renderer>().material.color = Configuration.CANVAS_COLOR;
    }

    protected override string getTooltipText()
    {
        return Configuration.CANVAS_TOOLTIP;
    }
}
