using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// XModuleConfiguration is the model-level container for an XModule. It supplies all of the necessary
/// information to construct a fully-qualified XMOdule instance.
/// </summary>
public class XModuleConfiguration
{
    /// <summary>
    /// This counter is shared by every instance. Generated IDs are its decimal value, starting at
    /// "0".
    /// </summary>
    private static int nextID = 0;
    private string ID;
    private string xmoParentID;
    private ArrayList topChildren;
    private ObjectCoordinate objectCoordinate;
    private bool hasBottom;
    private bool hasCanvas;
	
	private string textFrontID;
	private string textBackID;
    
	private string frontCanvasImagePath;
	private string backCanvasImagePath;
	
	/// <summary>
	/// Connector arrays start empty rather than null, so Length can be read before any setter runs.
	/// A setter given null stores null.
	/// </summary>
	private Vector3[] bottomConnectorPositions = new Vector3[] {};
    private Vector3[] topConnectorPositions = new Vector3[] {};
    private Vector3[] rightConnectorPositions = new Vector3[] {};
    private Vector3[] leftConnectorPositions = new Vector3[] {};
    private Vector3[] column1ConnectorPositions = new Vector3[] {};
    private Vector3[] column2ConnectorPositions = new Vector3[] {};
    
    
    /// <summary>
    /// Gets a fresh ID and no parent. Canvas image paths and text IDs stay null.
    /// </summary>
    public XModuleConfiguration(ObjectCoordinate objectCoordinate)
    {
        this.objectCoordinate = objectCoordinate;
        ID = "" + nextID++;
        xmoParentID = null;
        // Every constructor starts with the bottom and canvas elements on.
        hasBottom = true;
        hasCanvas = true;
        topChildren = new ArrayList();
    }

    public XModuleConfiguration(ObjectCoordinate objectCoordinate, string ID, string xmoParentID, string frontCanvasImagePath, string backCanvasImagePath)
    {
        this.objectCoordinate = objectCoordinate;
        // A null ID takes the next generated one.
        if (ID == null)
        {
            this.ID = "" + nextID++;
        }
        else
        {
            // A loaded ID must parse as an int, or FormatException is thrown. The counter moves
            // past it so later generated IDs skip it: loading "7" with the counter at 3 sets it to
            // 8. A lower ID leaves the counter as it is, and loaded IDs are not checked against
            // each other.
            this.ID = ID;
            nextID = Math.Max(nextID, int.Parse(ID) + 1);
        }
        this.xmoParentID = xmoParentID;
        hasBottom = true;
        hasCanvas = true;
        topChildren = new ArrayList();
		this.frontCanvasImagePath = frontCanvasImagePath;
		this.backCanvasImagePath = backCanvasImagePath;
    }

    /// <summary>
    /// Always generates a new ID.
    /// </summary>
    public XModuleConfiguration(ObjectCoordinate objectCoordinate, string xmoParentID, string frontCanvasImagePath, string backCanvasImagePath)
    {
        this.objectCoordinate = objectCoordinate;
        ID = "" + nextID++;
        this.xmoParentID = xmoParentID;
        hasBottom = true;
        hasCanvas = true;
        topChildren = new ArrayList();
		this.frontCanvasImagePath = frontCanvasImagePath;
		this.backCanvasImagePath = backCanvasImagePath;
    }
    
    /// <summary>
    /// Gets the object coordinate.
    /// </summary>
    /// <returns>
    /// The object coordinate.
    /// </returns>
    public ObjectCoordinate getObjectCoordinate()
    {
        return objectCoordinate;
    }
    
    /// <summary>
    /// Gets the ID.
    /// </summary>
    /// <returns>
    /// The ID.
    /// </returns>
    public string getID()
    {
        return ID;
    }
    
    /// <summary>
    /// Gets the xMO parent ID.
    /// </summary>
    /// <returns>
    /// The xMO parent ID.
    /// </returns>
    public string getXMOParentID()
    {
        return xmoParentID;
    }

    /// <summary>
    /// Stores the list itself, not a copy. getTopChildren likewise hands out the live list.
    /// </summary>
    public void setTopChildren(ArrayList topChildren)
    {
        this.topChildren = topChildren;
    }

    /// <summary>
    /// Removes only the first occurrence, and addTopChild does not prevent duplicates.
    /// </summary>
    public void removeTopChild(string xmoID)
    {
        if (topChildren.Contains(xmoID))
        {
            topChildren.Remove(xmoID);
        }
    }

    public void addTopChild(string xmoID)
    {
        topChildren.Add(xmoID);
    }

    public ArrayList getTopChildren()
    {
        return topChildren;
    }

    public bool hasBottomElement()
    {
        return hasBottom;
    }

    public void setHasBottomElement(bool hasBottom)
    {
        this.hasBottom = hasBottom;
    }

    public bool hasCanvasElement()
    {
        return hasCanvas;
    }

    public void setHasCanvasElement(bool hasCanvas)
    {
        this.hasCanvas = hasCanvas;
    }

    /// <summary>
    /// Sets bottom segment connector positions.
    /// </summary>
    /// <param name='bottomConnectorPositions'>
    /// Bottom connector positions.
    /// </param>
    public void setBottomConnectorPositions(Vector3[] bottomConnectorPositions)
    {
        this.bottomConnectorPositions = bottomConnectorPositions;
    }
    
    /// <summary>
    /// Gets the bottom segment connector positions.
    /// </summary>
    /// <returns>
    /// The bottom connector positions.
    /// </returns>
    public Vector3[] getBottomConnectorPositions()
    {
        return bottomConnectorPositions;
    }
    
    /// <summary>
    /// Sets top segment connector positions.
    /// </summary>
    /// <param name='topConnectorPositions'>
    /// Top connector positions.
    /// </param>
    public void setTopConnectorPositions(Vector3[] topConnectorPositions)
    {
        this.topConnectorPositions = topConnectorPositions;
    }
    
    /// <summary>
    /// Gets the top segment connector positions.
    /// </summary>
    /// <returns>
    /// The top connector positions.
    /// </returns>
    public Vector3[] getTopConnectorPositions()
    {
        return topConnectorPositions;
    }
        
    /// <summary>
    /// Sets right segment connector positions.
    /// </summary>
    /// <param name='rightConnectorPositions'>
    /// Right connector positions.
    /// </param>
    public void setRightConnectorPositions(Vector3[] rightConnectorPositions)
    {
        this.rightConnectorPositions = rightConnectorPositions;
    }
    
    /// <summary>
    /// Gets the right segment connector positions.
    /// </summary>
    /// <returns>
    /// The right connector positions.
    /// </returns>
    public Vector3[] getRightConnectorPositions()
    {
        return rightConnectorPositions;
    }
    
    /// <summary>
    /// Sets left segment connector positions.
    /// </summary>
    /// <param name='leftConnectorPositions'>
    /// Left connector positions.
    /// </param>
    public void setLeftConnectorPositions(Vector3[] leftConnectorPositions)
    {
        this.leftConnectorPositions = leftConnectorPositions;
    }
    
    /// <summary>
    /// Gets the left segment connector positions.
    /// </summary>
    /// <returns>
    /// The left connector positions.
    /// </returns>
    public Vector3[] getLeftConnectorPositions()
    {
        return leftConnectorPositions;
    }
    
    /// <summary>
    /// Sets column one connector positions.
    /// </summary>
    /// <param name='columnConnectorPositions'>
    /// Column connector positions.
    /// </param>
    public void setColumn1ConnectorPositions(Vector3[] columnConnectorPositions)
    {
        this.column1ConnectorPositions = columnConnectorPositions;
    }
    
    /// <summary>
    /// Sets column two connector positions.
    /// </summary>
    /// <param name='columnConnectorPositions'>
    /// Column connector positions.
    /// </param>
    public void setColumn2ConnectorPositions(Vector3[] columnConnectorPositions)
    {
        this.column2ConnectorPositions = columnConnectorPositions;
    }
    
    /// <summary>
    /// Gets the column one connector positions.
    /// </summary>
    /// <returns>
    /// Column connector positions.
    /// </returns>
    public Vector3[] getColumn1ConnectorPositions()
    {
        return column1ConnectorPositions;
    }
    
    /// <summary>
    /// Gets the column two connector positions.
    /// </summary>
    /// <returns>
    /// Column connector positions.
    /// </returns>
    public Vector3[] getColumn2ConnectorPositions()
    {
        return column2ConnectorPositions;
    }
    
    /// <summary>
    /// Clears all connector position values.
    /// </summary>
    public void clearConnectorPositions()
    {
        // Each array is replaced rather than emptied, so arrays handed out earlier keep their old
        // values.
        bottomConnectorPositions = new Vector3[] {};
        topConnectorPositions = new Vector3[] {};
        rightConnectorPositions = new Vector3[] {};
        leftConnectorPositions = new Vector3[] {};
        column1ConnectorPositions = new Vector3[] {};
        column2ConnectorPositions = new Vector3[] {};
    }
    
    /// <summary>
    /// Clears the column connector positions.
    /// </summary>
    public void clearColumnConnectorPositions()
    {
        // Bottom, top, left and right positions are left as they are.
        column1ConnectorPositions = new Vector3[] {};
        column2ConnectorPositions = new Vector3[] {};
    }
		
	public string getTextFrontID()
	{
		return textFrontID;
	}
	
	public void setTextFrontID(string textFrontID)
	{
		this.textFrontID = textFrontID;
	}
	
	public string getTextBackID()
	{
		return textBackID;
	}
	
	public void setTextBackID(string textBackID)
	{
		this.textBackID = textBackID;
	}

	
	public void setFrontCanvasImagePath(string frontCanvasImagePath)
	{
		this.frontCanvasImagePath = frontCanvasImagePath;
	}
	
	public string getFrontCanvasImagePath()
	{
		return frontCanvasImagePath;
	}
	
	public void setBackCanvasImagePath(string backCanvasImagePath)
	{
		this.backCanvasImagePath = backCanvasImagePath;
	}
	
	public string getBackCanvasImagePath()
	{
		return backCanvasImagePath;
	}
}
