/*
 * Base behaviour for the clickable parts of an XModule. On Start it finds the owning XModule by
 * the parent object's name. While the pointer is over the part outside build mode, it pulses a
 * highlight colour, and on exit it restores colours through XModuleUtils. OnGUI draws the tooltip
 * and the coordinate box while their flags are set, and subclasses supply the tooltip text and
 * their own colour rules.
 */
using UnityEngine;

/// <summary>
/// AbstractSelectionScript contains implementation details that are common to the 
/// various selectable UI elements.
/// </summary>
public abstract class AbstractSelectionScript : MonoBehaviour
{
    protected GameObject scene;
    /// <summary>
    /// Stays null if the model has no object under the parent's name; CanvasScript.updateColors
    /// checks for that.
    /// </summary>
    protected XModule xmodule;
    /// <summary>
    /// Nothing in this base class sets this true; OnGUI only reads it.
    /// </summary>
    protected bool showCoordinateTextBox = false;
    protected bool showTooltipBox = false;
	
	/// <summary>
	/// Static, so one Mouse is shared by every selection script, and each instance's Start replaces
	/// it.
	/// </summary>
	protected static Mouse mouse;
  
    protected abstract void updateColors();
    protected abstract string getTooltipText();
    
    // Use this for initialization
	private void Start()
    {
        scene = GameObject.Find(Configuration.SCENE_CONST);
        
        // The parent GameObject's name is the lookup key, the same string CanvasScript compares
        // with the selected module's ID.
        xmodule = GlobalAbstraction.instance.getObjectFromModel(transform.parent.name);
        
        mouse = new Mouse(Configuration.LEFT_MOUSE_BUTTON);
    }
    
    // Update is called once per frame
    private void Update()
    {}
    
    private void OnMouseExit()
    {
        XModuleUtils.refreshColors(xmodule);
        showTooltipBox = false;
    }

    private void OnMouseOver()
    {
        if (GlobalAbstraction.instance.isBuilding())
        {
            return;
        }

        // PingPong of Time.time * 2 goes from 0 to 1 and back once a second. At Time.time 0.75 it
        // gives 0.5, the midpoint between the two highlight colours.
        transform.GetComponent<Renderer>().material.color =
            Color.Lerp(
                Configuration.HIGHLIGHT_COLOR1,
                Configuration.HIGHLIGHT_COLOR2,
                Mathf.PingPong(Time.time * 2, 1));
        
        showTooltipBox = true;
    }
    
    private void OnGUI()
    {
        if (showTooltipBox || showCoordinateTextBox)
        {
            GUI.enabled = true;
        }

        // A null tooltip text keeps the box hidden even while the pointer is over the part.
        if (showTooltipBox && getTooltipText() != null)
        {
            RenderTooltipBox.renderTextBox(Input.mousePosition, getTooltipText());
        }

        if (showCoordinateTextBox)
        {
            RenderCoordinateTextBox.renderTextBox();
        }
    }
}
